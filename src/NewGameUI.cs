/*
 * Runs the new-game menu, where player 1 chooses a number of lives and continues and then picks
 * Start or Back. OnEnable fills in the localized labels and resets the values and the focus. After
 * that, on each frame Update moves the focus with updateArrowPos, redraws the highlight frames
 * with updateFocus and passes the same frame's keys to the handler of the focused item. Every key
 * that is acted on first calls globalDataManager.lockKeyPress(0.25f). Start writes the chosen
 * values into currentSaveData before leaving the menu, and Back reopens sibling 0 of the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameUI : MonoBehaviour
{
    public GameObject titleGO;

    public GameObject lifesTitleGO;
    public GameObject lifesInputGO;

    public GameObject continuesTitleGO;
    public GameObject continuesInputGO;

    public GameObject startGO;
    public GameObject backGO;

    public GameObject[] scrollingGameObjects;

    /// <summary>
    /// Decides where Start leads; nothing in this class assigns it. When true, Start opens sibling
    /// 8 of the parent instead of launching the game.
    /// </summary>
    [HideInInspector]
    public bool alertNewGame;

    /// <summary>
    /// Value Texts, rewritten as "&lt; n &gt;" whenever a value changes.
    /// </summary>
    private Text lifesTxt;
    private Text continuesTxt;

    /// <summary>
    /// Highlight frames: cadreInput marks the lives or continues row and cadreBtn marks Start or
    /// Back. updateFocus enables only one of them at a time.
    /// </summary>
    public GameObject cadreInput;
    public GameObject cadreBtn;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Focused item: 0 is lives, 1 is continues, 2 is Start and 3 is Back. Only updateArrowPos and
    /// OnEnable assign it.
    /// </summary>
    private int arrowPos;

    private int lifes;
    private int continues;

    /// <summary>
    /// Opaque red parsed in OnEnable, applied to a value's Text once that value has been changed.
    /// </summary>
    private Color colorOn;
    private SoundManager soundManager;

    void OnEnable()
    {
        ColorUtility.TryParseHtmlString("#FF1515FF", out colorOn);

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        titleGO.GetComponent<Text>().text = langRecords.GetLine(100);

        startGO.GetComponent<Text>().text = langRecords.GetLine(101);
        backGO.GetComponent<Text>().text = langRecords.GetLine(102);

        lifesTitleGO.GetComponent<Text>().text = langRecords.GetLine(103);
        continuesTitleGO.GetComponent<Text>().text = langRecords.GetLine(104);

        lifesTxt = lifesInputGO.GetComponent<Text>();
        continuesTxt = continuesInputGO.GetComponent<Text>();
        
        // Focus opens on Start with 5 lives and 3 continues.
        arrowPos = 2;

        lifes = 5;
        continues = 3;
        lifesTxt.text = "< " + lifes + " >";
        continuesTxt.text =  "< " + continues + " >";

        updateFocus(arrowPos);
        Debug.Log("enable");

    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Focus moves before the handler runs, so the handler called in this frame is the one for
        // the item just reached.
        updateArrowPos();
        updateFocus(arrowPos);

        switch (arrowPos)
        {
            case 0:
                updateLifes();
                break;
            case 1:
                updateContinues();
                break;
            case 2:
                updateStart();
                break;
            case 3:
                updateBack();
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// Down steps 0, 1, 2 and wraps to 0, and from Back (3) it also goes to 0. Up steps 2, 1, 0,
    /// wraps from -1 to 2, and from Back goes to 2. Left or Right only swaps Start and Back, so
    /// Back can be reached only sideways. Example: at focus 0, Up gives 0 - 1 = -1, which is reset
    /// to 2.
    /// </summary>
    void updateArrowPos()
    {
        if (globalDataManager.player1KeyDownIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos < 2)
            {
                arrowPos += 1;
            }
            else
            {
                arrowPos = 0;
            }
        }
        else if (globalDataManager.player1KeyUpIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();

            if (arrowPos < 3)
            {
                arrowPos -= 1;
            }
            else
            {
                arrowPos = 2;
            }

            if (arrowPos < 0)
            {
                arrowPos = 2;
            }
        }
        else if(globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
            if (arrowPos == 2)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 3;
            }
            else if (arrowPos == 3)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 2;
            }
            
        }
    }

    /// <summary>
    /// The frame position follows arrowPos. For the value rows, the input frame moves only in y (39
    /// for lives, 9.5 for continues) and keeps its x and z. For the buttons, the button frame moves
    /// only in x (65 for Start, 272 for Back).
    /// </summary>
    void updateFocus(int position)
    {
        if (arrowPos < 2)
        {
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;
            float posY = 39;

            switch (arrowPos)
            {
                case 0:
                    posY = 39;
                    break;
                case 1:
                    posY = 9.5f;
                    break;


            }

            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, posY, cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;
            float posX = 65;

            if(arrowPos == 2)
            {
                posX = 65;
            }
            else
            {
                posX = 272;
            }

            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(posX, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);

        }
    }

    /// <summary>
    /// Lives stay between 1 and 9: Left lowers and Right raises by one. At a limit the key does
    /// nothing, with no lock and no sound. Example: at 9, Right fails the lifes &lt; 9 test, so the
    /// value stays 9.
    /// </summary>
    void updateLifes()
    {
        if (globalDataManager.player1KeyLeftIsPressed() && lifes > 1)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            lifes -= 1;
            lifesTxt.text = "< " + lifes + " >";
            lifesTxt.color = colorOn;

        }
        else if (globalDataManager.player1KeyRightIsPressed() && lifes < 9)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            lifes += 1;
            lifesTxt.text = "< " + lifes + " >";
            lifesTxt.color = colorOn;
        }

    }
    /// <summary>
    /// Continues stay between 0 and 6 and change the same way lives do, except that zero is allowed
    /// here while lives stop at 1.
    /// </summary>
    void updateContinues()
    {
        if (globalDataManager.player1KeyLeftIsPressed() && continues > 0)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            continues -= 1;
            continuesTxt.text =  "< " + continues + " >";
            continuesTxt.color = colorOn;


        }
        else if (globalDataManager.player1KeyRightIsPressed() && continues < 6)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            continues += 1;
            continuesTxt.text = "< " + continues + " >";
            continuesTxt.color = colorOn;
            
        }
    }

    void updateStart()
    {

        // Any of five confirm keys (Enter, Punch, Kick, Jump, PickUp) activates Start.
        if (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            // The values are stored before the branch, so both paths leave currentSaveData holding
            // the chosen lives and continues.
            globalDataManager.currentSaveData.SetLifesAndContinues(lifes, continues);

            if (alertNewGame)
            {
                gameObject.SetActive(false);

                // Depends on sibling order: the screen that opens is whatever sits at child 8 of
                // this menu's parent.
                transform.parent.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                soundManager.PlayMenuApply();
                gameObject.SetActive(false);
                Camera.main.GetComponent<CameraHome>().PlayNewGame();
            }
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
            // Child 0 of the parent is reopened as the previous screen.
            transform.parent.GetChild(0).gameObject.SetActive(true);

            // OnEnable does not reset these colours, so they are set back to white here. Without
            // this, a value changed before leaving through Back would still show in red on the
            // next opening.
            lifesTxt.color = Color.white;
            continuesTxt.color = Color.white;
        }

    }
}
