/*
 * Runs the relax-mode setup screen for the current chapter: player count, a lives level, a
 * character for each player, then Start or Back, all driven by player 1's keys. OnEnable resets
 * the labels, the values and both characters. On each frame Update first runs the handler for the
 * focused item, then moves the focus and redraws the highlight frames. Focus is held in arrowPos:
 * 0 is players, 1 is lives, 2 is P1's character, 3 is P2's character, 4 is Start and 5 is Back.
 * Start builds a fresh SaveData from these choices and loads the chapter scene, and Back reopens
 * sibling 0 of the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRelaxModeUI : MonoBehaviour
{
    public GameObject titleGO;
    public GameObject nbPlayersInput;
    public GameObject nbLifesInput;
    public GameObject leftArrowP1;
    public GameObject rightArrowP1;
    public GameObject leftArrowP2;
    public GameObject rightArrowP2;
    public GameObject avatarP1GO;
    public GameObject avatarP2GO;
    public GameObject player2Wrapper;
    public GameObject avatarNameP1GO;
    public GameObject avatarNameP2GO;
    /// <summary>
    /// These three sprites also hold the character state. The avatar handlers find out who is
    /// picked by comparing an Image's sprite with these references, so each field must hold a
    /// different sprite.
    /// </summary>
    public Sprite avatarAllevik;
    public Sprite avatarFenraro;
    public Sprite avatarTalteria;

    private Text titleTxt;
    private Text nbPlayersTxt;
    private Text nbLifesTxt;
    private Text avatarNameP1Txt;
    private Text avatarNameP2Txt;
    private Image avatarP1_img;
    private Image avatarP2_img;

    /// <summary>
    /// Three highlight frames: one for the value rows, one for the buttons and one for the
    /// characters. updateFocus enables only one of them at a time.
    /// </summary>
    public GameObject cadreInput;
    public GameObject cadreBtn;
    public GameObject cadreAvatar;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    private int arrowPos;

    private int lifes;

    private int nbplayers;

    private Color colorOn;
    private SoundManager soundManager;
    /// <summary>
    /// Kept equal to the id of the sprite shown in the matching avatar Image; every branch that
    /// changes a sprite updates these too. Start saves these ids, not the sprites.
    /// </summary>
    private int modelP1;
    private int modelP2;

    void OnEnable()
    {
        ColorUtility.TryParseHtmlString("#FF1515FF", out colorOn);

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        nbLifesTxt = nbLifesInput.GetComponent<Text>();
        nbPlayersTxt = nbPlayersInput.GetComponent<Text>();
        titleTxt = titleGO.GetComponent<Text>();
        avatarNameP1Txt = avatarNameP1GO.GetComponent<Text>();
        avatarNameP2Txt = avatarNameP2GO.GetComponent<Text>();

        // Focus opens on the player count.
        arrowPos = 0;

        lifes = 4;

        nbplayers = 1;
        nbPlayersTxt.text = "< 1 >";
        // One player by default, so the P2 column is hidden.
        player2Wrapper.SetActive(false);
        
        updateFocus(arrowPos);
        Debug.Log("enable");

        avatarP1_img = avatarP1GO.GetComponent<Image>();
        avatarP2_img = avatarP2GO.GetComponent<Image>();


        // Model ids: 1 is Allevik, 2 is Fenraro, 3 is Talteria. The defaults give the two players
        // different characters.
        avatarP1_img.sprite = avatarAllevik;
        modelP1 = 1;

        avatarP2_img.sprite = avatarFenraro;
        modelP2 = 2;

        // The character frame starts at P1's x of -150, the same value updateFocus uses for
        // arrowPos 2.
        cadreAvatar.transform.localPosition = new Vector3(-150, cadreAvatar.transform.localPosition.y, cadreAvatar.transform.localPosition.z);

        player2Wrapper.SetActive(false);


        titleTxt.text = langRecords.GetLine(94) + " " + globalDataManager.modeRelaxCurrentChapter;
        nbLifesTxt.text = langRecords.GetLine(96);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The focused item's handler runs before updateArrowPos, so a key is first offered to the
        // item that was focused at the start of the frame.
        switch (arrowPos)
        {
            case 0:
                updateNbPlayers();
                break;
            case 1:
                updateLifes();
                break;
            case 2:
                updateP1Avatar();
                break;
            case 3:
                updateP2Avatar();
                break;
            case 4:
                updateStart();
                break;
            case 5:
                updateBack();
                break;
            default:
                break;
        }


        updateArrowPos();
        updateFocus(arrowPos);
    }

    /// <summary>
    /// Down goes 0 to 1 to 2, from either character (2 or 3) to Start, and from either button to 0.
    /// Up goes 1 to 0, 0 to -1 (which wraps to Start), from either character to 1, and from either
    /// button to P1's character. Left and Right swap the two characters only when there are two
    /// players, and they always swap Start and Back. Example: with one player at focus 2, Right
    /// leaves the focus at 2 with no lock and no sound.
    /// </summary>
    void updateArrowPos()
    {
        if (globalDataManager.player1KeyDownIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();


            if(arrowPos == 2 || arrowPos == 3)
            {
                arrowPos = 4;
            }
            else if(arrowPos == 4 || arrowPos == 5)
            {
                arrowPos = 0;
            }
            else if (arrowPos < 2)
            {
                arrowPos += 1;
            }

        }
        else if (globalDataManager.player1KeyUpIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();

            if (arrowPos == 2 || arrowPos == 3)
            {
                arrowPos = 1;
            }
            else if (arrowPos == 4 || arrowPos == 5)
            {
                arrowPos = 2;
            }
            else if(arrowPos < 2)
            {
                arrowPos -= 1;
            }
            

            if (arrowPos < 0)
            {
                arrowPos = 4;
            }
        }
        else if (globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
            if(arrowPos == 2)
            {
                if(nbplayers == 2)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    arrowPos = 3;
                }
                
            }
            else if (arrowPos == 3)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 2;
            }


            // This check is not chained to the one above, but that one only ever yields 2 or 3, so
            // a single press never moves the focus twice.
            if (arrowPos == 4)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 5;
            }
            else if (arrowPos == 5)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 4;
            }

        }
    }

    /// <summary>
    /// Value rows move cadreInput in y (147 for players, 98 for lives). Characters move cadreAvatar
    /// in x (-150 for P1, 150 for P2). Buttons move cadreBtn in x (17 for Start, 313 for Back). All
    /// other coordinates are kept.
    /// </summary>
    void updateFocus(int position)
    {
        if (arrowPos < 2)
        {
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;
            cadreAvatar.GetComponent<Image>().enabled = false;
            float posY = 0;

            switch (arrowPos)
            {
                case 0:
                    posY = 147;
                    break;
                case 1:
                    posY = 98 ;
                    break;


            }

            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, posY, cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else if (arrowPos < 4)
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = false;
            cadreAvatar.GetComponent<Image>().enabled = true;

            float posX = 0;

            if(arrowPos == 2)
            {
                posX = -150;
            }
            else
            {
                posX = 150;
            }

            cadreAvatar.transform.localPosition = new Vector3(posX, cadreAvatar.transform.localPosition.y, cadreAvatar.transform.localPosition.z);
        }
        else
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;
            cadreAvatar.GetComponent<Image>().enabled = false;

            float posX = 0;

            if (arrowPos == 4)
            {
                posX = 17;
            }
            else
            {
                posX = 313;
            }

            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(posX, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);

        }

    }

    /// <summary>
    /// Left steps 6 to 4 to 2 and Right steps 2 to 4 to 6; each step swaps the label for the
    /// matching text line and turns it red. Any Left or Right takes the lock, but the sound plays
    /// only when the level changes. For example, at 2 a Left matches no case, so only the lock
    /// applies.
    /// </summary>
    void updateLifes()
    {
        if (globalDataManager.player1KeyLeftIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            switch (lifes)
            {
                case 4:
                    soundManager.PlayMenuSelect();
                    lifes = 2;
                    nbLifesTxt.text = langRecords.GetLine(95);
                    nbLifesTxt.color = colorOn;
                    break;
                case 6:
                    soundManager.PlayMenuSelect();
                    lifes = 4;
                    nbLifesTxt.text = langRecords.GetLine(96);
                    nbLifesTxt.color = colorOn;
                    break;
            }

        }
        else if (globalDataManager.player1KeyRightIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            switch (lifes)
            {
                case 4:
                    soundManager.PlayMenuSelect();
                    lifes = 6;
                    nbLifesTxt.text = langRecords.GetLine(97);
                    nbLifesTxt.color = colorOn;
                    break;
                case 2:
                    soundManager.PlayMenuSelect();
                    lifes = 4;
                    nbLifesTxt.text = langRecords.GetLine(96);
                    nbLifesTxt.color = colorOn;
                    break;
            }
        }
    }

    /// <summary>
    /// Left or Right flips between one and two players and shows or hides the P2 column. Going back
    /// to one player also returns the character frame to P1's x, since P2's column is gone. modelP2
    /// is not reset, so switching back to two players brings back P2's earlier character.
    /// </summary>
    void updateNbPlayers()
    {
        if (globalDataManager.player1KeyLeftIsPressed()
            || globalDataManager.player1KeyRightIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            if (nbplayers == 1)
            {
                nbplayers = 2;
                nbPlayersTxt.text = "< 2 >";
                player2Wrapper.SetActive(true);
            }
            else
            {
                nbplayers = 1;
                nbPlayersTxt.text = "< 1 >";
                player2Wrapper.SetActive(false);
                cadreAvatar.transform.localPosition = new Vector3(-150, cadreAvatar.transform.localPosition.y, cadreAvatar.transform.localPosition.z);
            }

        }

    }


    void updateP1Avatar()
    {

        if (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            // Each confirm moves P1 along the cycle Allevik, Fenraro, Talteria. In two-player
            // mode, if the next character is taken by P2, P1 skips to the one after it. In
            // one-player mode, P2 is moved off a character that P1 takes, so the two stay distinct
            // if a second player is added later.
            if (avatarP1_img.sprite == avatarAllevik)
            {
                // Example: with two players, P1 on Allevik and P2 on Fenraro, this test fails and
                // P1 skips to Talteria. With one player in the same state, P1 takes Fenraro and
                // the hidden P2 is moved to Allevik.
                if(nbplayers == 1 || avatarP2_img.sprite != avatarFenraro)
                {
                    avatarP1_img.sprite = avatarFenraro;
                    modelP1 = 2;
                    avatarNameP1Txt.text = "FENRARO";

                    // This can only be true with one player, because with two players the test
                    // above has already ruled out P2 holding Fenraro.
                    if (avatarP2_img.sprite == avatarFenraro)
                    {
                        avatarP2_img.sprite = avatarAllevik;
                        modelP2 = 1;
                        avatarNameP2Txt.text = "ALLEVIK";
                    }
                }
                else
                {
                    avatarP1_img.sprite = avatarTalteria;
                    modelP1 = 3;
                    avatarNameP1Txt.text = "TALTERIA";
                }

                

            }
            else if(avatarP1_img.sprite == avatarFenraro)
            {
                if (nbplayers == 1 || avatarP2_img.sprite != avatarTalteria)
                {
                    avatarP1_img.sprite = avatarTalteria;
                    modelP1 = 3;
                    avatarNameP1Txt.text = "TALTERIA";

                    if (avatarP2_img.sprite == avatarTalteria)
                    {
                        avatarP2_img.sprite = avatarAllevik;
                        modelP2 = 1;
                        avatarNameP2Txt.text = "ALLEVIK";
                    }
                }
                else
                {
                    avatarP1_img.sprite = avatarAllevik;
                    modelP1 = 1;
                    avatarNameP1Txt.text = "ALLEVIK";
                }


            }
            else if (avatarP1_img.sprite == avatarTalteria)
            {
                if (nbplayers == 1 || avatarP2_img.sprite != avatarAllevik)
                {
                    avatarP1_img.sprite = avatarAllevik;
                    modelP1 = 1;
                    avatarNameP1Txt.text = "ALLEVIK";

                    if (avatarP2_img.sprite == avatarAllevik)
                    {
                        avatarP2_img.sprite = avatarFenraro;
                        modelP2 = 2;
                        avatarNameP2Txt.text = "FENRARO";
                    }
                }
                else
                {
                    avatarP1_img.sprite = avatarFenraro;
                    modelP1 = 2;
                    avatarNameP1Txt.text = "FENRARO";
                }
            }
            

        }
    }

    /// <summary>
    /// P2's character moves through Allevik, Fenraro, Talteria and wraps, skipping whatever P1
    /// holds; P1 is never changed here. This handler is reached only with two players, because
    /// arrowPos 3 needs nbplayers to be 2 and the count can only change from focus 0. Example: with
    /// P2 on Talteria and P1 on Allevik, the next pick would be Allevik, so P2 goes to Fenraro.
    /// </summary>
    void updateP2Avatar()
    {

        if (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            if (avatarP2_img.sprite == avatarAllevik)
            {
                if(avatarP1_img.sprite == avatarFenraro)
                {
                    avatarP2_img.sprite = avatarTalteria;
                    modelP2 = 3;
                    avatarNameP2Txt.text = "TALTERIA";
                }
                else
                {
                    avatarP2_img.sprite = avatarFenraro;
                    modelP2 = 2;
                    avatarNameP2Txt.text = "FENRARO";
                }
                
            }
            else if (avatarP2_img.sprite == avatarFenraro)
            {
                if (avatarP1_img.sprite == avatarTalteria)
                {
                    avatarP2_img.sprite = avatarAllevik;
                    modelP2 = 1;
                    avatarNameP2Txt.text = "ALLEVIK";
                }
                else
                {
                    avatarP2_img.sprite = avatarTalteria;
                    modelP2 = 3;
                    avatarNameP2Txt.text = "TALTERIA";
                }

            }
            else if (avatarP2_img.sprite == avatarTalteria)
            {
                if (avatarP1_img.sprite == avatarAllevik)
                {
                    avatarP2_img.sprite = avatarFenraro;
                    modelP2 = 2;
                    avatarNameP2Txt.text = "FENRARO";
                }
                else
                {
                    avatarP2_img.sprite = avatarAllevik;
                    modelP2 = 1;
                    avatarNameP2Txt.text = "ALLEVIK";
                }

            }


        }
    }


    void updateStart()
    {

        if (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            // A new SaveData replaces whatever currentSaveData held, and shouldSaveData is set to
            // false right after.
            globalDataManager.currentSaveData = new SaveData("modeRelax", nbplayers);
            globalDataManager.shouldSaveData = false;


            // Relax mode gets the chosen lives and zero continues.
            globalDataManager.currentSaveData.SetLifesAndContinues(lifes, 0);

            // In a one-player game, P2's model is stored as 0 rather than the hidden choice.
            if (nbplayers == 2)
                globalDataManager.currentSaveData.SetModels(modelP1, modelP2);
            else
                globalDataManager.currentSaveData.SetModels(modelP1, 0);

            soundManager.PlayMenuApply();

            // The music AudioSource is found by the path "SoundManager/Musique" and stopped before
            // the scene change.
            AudioSource audioSource = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();

            audioSource.Stop();

            // The scene name is "chapter" followed by the chapter number; for example, chapter 2
            // loads "chapter2". Single mode closes the scenes already loaded.
            UnityEngine.SceneManagement.SceneManager.LoadScene("chapter" + globalDataManager.modeRelaxCurrentChapter, UnityEngine.SceneManagement.LoadSceneMode.Single);


        }

    }
    void updateBack()
    {

        if (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuBack();

            gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);

            // OnEnable does not recolour these texts, so they are set back to white here before
            // the screen is next shown.
            nbLifesTxt.color = Color.white;
            nbPlayersTxt.color = Color.white;
        }

    }
}
