/*
 * Runs the champion-mode setup screen, where player 1 picks the number of players, the life count
 * and each player's portrait, then starts the current chapter or goes back. A cursor, arrowPos,
 * indexes six slots: 0 players, 1 lives, 2 and 3 the P1 and P2 portraits, 4 Start and 5 Back.
 * Every frame, Update moves the cursor, redraws the focus frame for it, then passes input to the
 * handler for that slot. OnEnable resets all choices each time the panel is shown. UpdateStart
 * turns those choices into a new SaveData on GlobalDataManager before loading the chapter scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewChampionModeUI : MonoBehaviour {

    public GameObject nbPlayersInput;
    public GameObject nbLifesInput;
    public GameObject leftArrowP1;
    public GameObject rightArrowP1;
    public GameObject leftArrowP2;
    public GameObject rightArrowP2;
    public GameObject avatarP1GO;
    public GameObject avatarP2GO;
    public GameObject player2Wrapper;
    public GameObject titleGO;
    public GameObject modeDifficulteGO;

    private Text nbPlayersTxt;
    private Text nbLifesTxt;
    private Text titleTxt;
    private Text modeDifficulteTxt;
    
    public GameObject avatarNameP1GO;
    public GameObject avatarNameP2GO;
    private Text avatarNameP1Txt;
    private Text avatarNameP2Txt;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Cursor slot, 0 to 5. UpdateArrowPos defines how the slots connect.
    /// </summary>
    private int arrowPos;
    /// <summary>
    /// Life count. Only 2, 4 or 6 are ever set, starting at 4.
    /// </summary>
    private int lifes;
    private int nbplayers;

    /// <summary>
    /// Colour given to the lives text once it has been changed. UpdateBack returns it to white.
    /// </summary>
    private Color colorOn;

    private SoundManager soundManager;

    public Sprite avatarAllevik, avatarFenraro, avatarTalteria;

    // 1
    private Image avatarP1_img;

    /// <summary>
    /// Model id passed to SaveData: 1 Allevik, 2 Fenraro, 3 Talteria. Every portrait change updates
    /// it together with the sprite and name text.
    /// </summary>
    private int modelP1;

    // 2
    private Image avatarP2_img;

    private int modelP2;

    //Cadre selection
    public GameObject cadreInput, cadreBtn, cadreAvatar;

    private void OnEnable()
    {
        ColorUtility.TryParseHtmlString("#FF1515FF", out colorOn);
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        
        nbLifesTxt = nbLifesInput.GetComponent<Text>();
        nbPlayersTxt = nbPlayersInput.GetComponent<Text>();
        titleTxt = titleGO.GetComponent<Text>();
        modeDifficulteTxt = modeDifficulteGO.GetComponent<Text>();
        avatarNameP1Txt = avatarNameP1GO.GetComponent<Text>();
        avatarNameP2Txt = avatarNameP2GO.GetComponent<Text>();

        // Resets the choices each time the panel opens: one player, 4 lives, cursor on the player
        // count and the P2 panel hidden.
        arrowPos = 0;
        lifes = 4;
        nbplayers = 1;
        nbPlayersTxt.text = "< 1 >";
        player2Wrapper.SetActive(false);
        UpdateFocus(arrowPos);
        Debug.Log("enable");


        //select
        avatarP1_img = avatarP1GO.GetComponent<Image>();
        avatarP2_img = avatarP2GO.GetComponent<Image>();

        // P1 starts on Allevik (model 1), and the portrait frame is parked on the left, P1 side.
        avatarP1_img.sprite = avatarAllevik;
        modelP1 = 1;

        avatarP2_img.sprite = avatarFenraro;
        // Model ids are 1 for Allevik, 2 for Fenraro and 3 for Talteria. The P2 default differs
        // from P1 so the two portraits start out distinct.
        modelP2 = 2;

        cadreAvatar.transform.localPosition = new Vector3(-150, cadreAvatar.transform.localPosition.y, cadreAvatar.transform.localPosition.z);

        player2Wrapper.SetActive(false);

        //Difficulty
        switch (globalDataManager.modeChampionCurrentDifficulty)
        {
            
            default:
                modeDifficulteTxt.text = "HARD MODE";
                break;
            case 1:
                modeDifficulteTxt.text = "XTREM MODE";
                break;
            case 2:
                modeDifficulteTxt.text = "CHAMPION MODE";
                break;
        }
        
        //Opening current chapter
        titleTxt.text = langRecords.GetLine(94) + " " + globalDataManager.modeChampionCurrentChapter + " :";

        
        nbLifesTxt.text = langRecords.GetLine(96);
    }

    void Start ()
    {
    }

    void Update ()
    {
        // The cursor moves before focus and dispatch, so the handler for the new slot runs in the
        // same frame as the move.
        UpdateArrowPos();
        UpdateFocus(arrowPos);

        switch (arrowPos)
        {
            case 0:
                UpdateNbPlayers();
                break;
            case 1:
                UpdateLifes();
                break;
            case 2:
                UpdateP1Avatar();
                break;
            case 3:
                UpdateP2Avatar();
                break;
            case 4:
                UpdateStart();
                break;
            case 5:
                UpdateBack();
                break;
        }
    }

    void UpdateArrowPos()
    {
        // Down goes 0 to 1 to 2, from either portrait to Start, and from Start or Back round to 0.
        if (globalDataManager.player1KeyDownIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if(arrowPos == 2 || arrowPos == 3)
            {
                arrowPos = 4;
                return;
            }
            else if (arrowPos == 4 || arrowPos == 5)
            {
                arrowPos = 0;
                return;
            }
            else if (arrowPos < 2)
            {
                arrowPos++;
            }
            
        }
        else if (globalDataManager.player1KeyUpIsPressed())
        {
            // Up goes from either portrait to 1, from Start or Back to 2 (the P1 portrait) and
            // from 1 to 0. From 0 it goes to -1, which the check below wraps to Start (4).
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos == 2 || arrowPos == 3)
            {
                arrowPos = 1;
                return;
            }
            else if(arrowPos == 4 || arrowPos == 5)
            {
                arrowPos = 2;
                return;
            }
            else if (arrowPos < 2)
            {
                arrowPos--;
            }

            if (arrowPos<0)
            {
                arrowPos = 4;
            }
        }
        else if(globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
            // Left and Right move inside a row: 2 to 3 only with two players, 3 to 2 always, and 4
            // to 5 and back. In slots 0 and 1 nothing happens here, and the slot's own handler
            // reads the same press.
            if (arrowPos == 2 && nbplayers == 2)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 3;
                return;
            }
            else if (arrowPos == 3)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 2;
                return;
            }
            if (arrowPos == 4)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 5;
                return;
            }
            else if (arrowPos == 5)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 4;
                return;
            }

        }
    }

    void UpdateFocus(int position)
    {
        // Slots 0 and 1 share one frame moved vertically, y 147 for players and 98 for lives. The
        // portraits use a frame at x -150 or 150, and the buttons a frame at x 17 or 313.
        if (arrowPos<2)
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
                    posY = 98;
                    break;
                default:
                    break;
            }

            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, posY, cadreInput.GetComponent<RectTransform>().localPosition.z);
            
        }
        else if (arrowPos < 4)
        {
            // Only reached for slots 2 and 3. P1's portrait is on the left and P2's on the right.
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = false;
            cadreAvatar.GetComponent<Image>().enabled = true;

            

            float posX = 0;
            if (arrowPos == 2)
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
            // Slots 4 and 5: the button frame slides horizontally between Start and Back.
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

    void UpdateLifes()
    {
        // Left steps 6 to 4 to 2, and Right steps 2 to 4 to 6. At either end a press still calls
        // lockKeyPress but changes nothing and plays no sound.
        if (globalDataManager.player1KeyLeftIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            // Each value has its own LangRecords line: 95 for 2 lives, 96 for 4 and 97 for 6.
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

    void UpdateNbPlayers()
    {
        // Either direction toggles between 1 and 2 players and shows or hides the P2 panel to
        // match.
        if (globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            if(nbplayers==1)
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
                // Going back to one player parks the portrait frame on P1's side again.
                cadreAvatar.transform.localPosition = new Vector3(-150, cadreAvatar.transform.localPosition.y, cadreAvatar.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Cycles P1 through Allevik, Fenraro and Talteria. With two players, the next portrait is
    /// skipped when P2 already has it, which keeps the two choices distinct.
    /// </summary>
    void UpdateP1Avatar()
    {
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            if (avatarP1_img.sprite == avatarAllevik)
            {
                if (nbplayers == 1 || avatarP2_img.sprite != avatarFenraro)// Si un seul joueur
                {
                    avatarP1_img.sprite = avatarFenraro;
                    modelP1 = 2;
                    avatarNameP1Txt.text = "FENRARO";
                    // Swap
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
                // Same pattern from Fenraro. The next portrait is Talteria, and if P2 holds it
                // with two players, P1 wraps round to Allevik.
                if (nbplayers == 1 || avatarP2_img.sprite != avatarTalteria)// Si un seul joueur
                {
                    avatarP1_img.sprite = avatarTalteria;
                    modelP1 = 3;
                    avatarNameP1Txt.text = "TALTERIA";
                    // Swap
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
                // Same pattern from Talteria. The next portrait is Allevik, and if P2 holds it
                // with two players, P1 goes on to Fenraro.
                if (nbplayers == 1 || avatarP2_img.sprite != avatarAllevik)// Si un seul joueur
                {
                    avatarP1_img.sprite = avatarAllevik;
                    modelP1 = 1;
                    avatarNameP1Txt.text = "ALLEVIK";
                    // Swap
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
    /// Cycles P2 the same way, skipping whichever portrait P1 holds. For example, with P2 on
    /// Allevik and P1 on Fenraro, the next P2 portrait is Talteria.
    /// </summary>
    void UpdateP2Avatar()
    {
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            // When P1 and P2 hold different portraits, each branch moves P2 to the one portrait
            // that neither of them held.
            if (avatarP2_img.sprite == avatarAllevik)
            {
                if (avatarP1_img.sprite == avatarFenraro)// Si P1 avatar is staekar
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

    void UpdateStart()
    {
        // validation options
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            // Starts a fresh SaveData for this mode and player count, with the chosen lives and 0
            // continues, and clears shouldSaveData as the run begins.
            globalDataManager.currentSaveData = new SaveData("modeChampion",nbplayers);
            globalDataManager.shouldSaveData = false;
            globalDataManager.currentSaveData.SetLifesAndContinues(lifes, 0);

            // Choix du mode de difficulté du champion
            switch (modeDifficulteTxt.text)
            {
                case "HARD MODE":
                    globalDataManager.modeChampionCurrentDifficulty = 0;
                    break;
                case "XTREM MODE":
                    globalDataManager.modeChampionCurrentDifficulty = 1;
                    break;
                case "CHAMPION MODE":
                    globalDataManager.modeChampionCurrentDifficulty = 2;
                    break;
            }

            // With one player, the P2 model is passed as 0 instead of the hidden P2 choice.
            if (nbplayers == 2)
            {
                globalDataManager.currentSaveData.SetModels(modelP1, modelP2);
            }
            else
            {
                globalDataManager.currentSaveData.SetModels(modelP1, 0);
            }

            soundManager.PlayMenuApply();
            // The home music is found by its path under SoundManager and stopped. The scene name
            // is built from the chapter number, so chapter 3 loads "chapter3".
            AudioSource audio_home = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
            audio_home.Stop();
            SceneManager.LoadScene("chapter" + globalDataManager.modeChampionCurrentChapter);


        }
    }

    void UpdateBack()
    {
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuBack();
            // Hands back to the parent's first child panel. OnEnable resets every choice the next
            // time this panel is shown.
            this.gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);

            // Reinitialise la couleur du texte selectionné
            Color neutral = Color.white;
            // The lives text carries colorOn after any change, so both input texts are set to
            // white before the panel is reopened.
            nbLifesTxt.color = neutral;
            nbPlayersTxt.color = neutral;
        }
    }
}
