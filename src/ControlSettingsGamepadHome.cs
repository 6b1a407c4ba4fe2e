/*
 * A gamepad button-remapping menu for player one, with five action rows (punch, kick, jump, fury,
 * pick-up) and two buttons, apply and return. OnEnable makes two copies of the global player-one
 * action set: currentActionSet drives menu navigation and confirm presses, while tmpActionSet is
 * the one rebound by InControl's binding listener. Update sends the frame to a handler chosen by
 * arrowPos: 0–4 edit a row, 5 applies and 6 returns. Rebinding goes through a shared
 * OnBindingAdded callback, which UpdateBtn swaps whenever the cursor moves so the new binding's
 * name lands on the selected row's label. Apply checks the labels and only then copies
 * tmpActionSet into currentActionSet, PlayerPrefs and the global set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;
using UnityEngine.UI;
using System.Linq;

public class ControlSettingsGamepadHome : MonoBehaviour
{
    /// <summary>
    /// Copy of the saved player-one bindings, used to read menu input; it changes only when apply
    /// succeeds.
    /// </summary>
    public BeatemUpActionSet currentActionSet;

    public GameObject titleGO;
    public GameObject punchInputGO;
    public GameObject kickInputGO;
    public GameObject jumpInputGO;
    public GameObject furyInputGO;
    public GameObject useInputGO;
    public GameObject punchTitleGO;
    public GameObject kickTitleGO;
    public GameObject jumpTitleGO;
    public GameObject furyTitleGO;
    public GameObject useTitleGO;
    public GameObject applyTitleGO;
    public GameObject returnTitleGO;
    /// <summary>
    /// Label components, resolved from the GameObjects above in every OnEnable.
    /// </summary>
    Text titleTxt;
    Text punchTxt;
    Text kickTxt;
    Text jumpTxt;
    Text furyTxt;
    Text useTxt;
    Text applyTxt;
    Text returnTxt;
    Text punchInputTxt;
    Text kickInputTxt;
    Text jumpInputTxt;
    Text furyInputTxt;
    Text useInputTxt;

    /// <summary>
    /// Highlight frames: cadreInput moves vertically over the five rows, cadreBtn horizontally
    /// between apply and return; only one is shown at a time.
    /// </summary>
    public GameObject cadreInput;
    public GameObject cadreBtn;

    GlobalDataManager globalDataManager;
    LangRecords langRecords;
    /// <summary>
    /// The five binding labels in row order; apply reads their text to validate bindings and resets
    /// their colour after changes.
    /// </summary>
    List<Text> inputTxtManette;

    /// <summary>
    /// Cursor index, 0–4 for rows, 5 apply, 6 return; it is -1 during the first frame after
    /// enabling.
    /// </summary>
    int arrowPos;
    int previousArrowPos;

    GameObject KeyListenerUI;
    GameObject AlertUI;
    Text assignBtnTxt;
    Text actionTxt;
    /// <summary>
    /// Seconds left before an open listener panel closes by itself; counted down in UpdateBtn.
    /// </summary>
    float assignTimer;
    float assignDuration;

    SoundManager soundManager;

    /// <summary>
    /// Working copy that receives new bindings; discarded on return because OnEnable rebuilds it
    /// from the global set.
    /// </summary>
    BeatemUpActionSet tmpActionSet;

    void Awake()
    {
        // Depends on sibling order under the parent: child 3 is the listening panel, child 4 the
        // alert panel.
        KeyListenerUI = transform.parent.GetChild(3).gameObject;
        AlertUI = transform.parent.GetChild(4).gameObject;
        assignBtnTxt = KeyListenerUI.transform.GetChild(1).GetComponent<Text>();
        actionTxt = KeyListenerUI.transform.GetChild(2).GetComponent<Text>();
        assignDuration = 5;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        // A fresh set loaded from the global set's serialized form, so navigation keeps working
        // with the saved bindings while edits go to tmpActionSet.
        currentActionSet = new BeatemUpActionSet();
        currentActionSet.Device = globalDataManager.player1Actions.Device;
        currentActionSet.Load(globalDataManager.player1Actions.Save());

        titleTxt = titleGO.GetComponent<Text>();
        punchTxt = punchTitleGO.GetComponent<Text>();
        kickTxt = kickTitleGO.GetComponent<Text>();
        jumpTxt = jumpTitleGO.GetComponent<Text>();
        furyTxt = furyTitleGO.GetComponent<Text>();
        applyTxt = applyTitleGO.GetComponent<Text>();
        useTxt = useTitleGO.GetComponent<Text>();
        returnTxt = returnTitleGO.GetComponent<Text>();

        punchInputTxt = punchInputGO.GetComponent<Text>();
        kickInputTxt = kickInputGO.GetComponent<Text>();
        jumpInputTxt = jumpInputGO.GetComponent<Text>();
        furyInputTxt = furyInputGO.GetComponent<Text>();
        useInputTxt = useInputGO.GetComponent<Text>();

        titleTxt.text = langRecords.GetLine(167); //Inputs
        assignBtnTxt.text = langRecords.GetLine(168); //Assigner

        applyTxt.text = langRecords.GetLine(112); //Appliquer
        returnTxt.text = langRecords.GetLine(102); //Retour

        punchTxt.text = langRecords.GetLine(169); //Poings
        kickTxt.text = langRecords.GetLine(170); //Pieds
        jumpTxt.text = langRecords.GetLine(171); //Saut
        furyTxt.text = langRecords.GetLine(172); //Fureur
        useTxt.text = langRecords.GetLine(173); //Objet

        // Each label shows only the first binding of its action; OnBindingAdded clears the other
        // bindings so the new one becomes that first binding.
        punchInputTxt.text = currentActionSet.PA_Punch.Bindings[0].Name;
        kickInputTxt.text = currentActionSet.PA_Kick.Bindings[0].Name;
        jumpInputTxt.text = currentActionSet.PA_Jump.Bindings[0].Name;
        furyInputTxt.text = currentActionSet.PA_Fury.Bindings[0].Name;
        useInputTxt.text = currentActionSet.PA_PickUp.Bindings[0].Name;

        inputTxtManette = new List<Text>();

        inputTxtManette.Add(punchInputTxt);
        inputTxtManette.Add(kickInputTxt);
        inputTxtManette.Add(jumpInputTxt);
        inputTxtManette.Add(furyInputTxt);
        inputTxtManette.Add(useInputTxt);

        // Loaded from currentActionSet rather than shared, so cancelled edits never reach the live
        // bindings.
        tmpActionSet = new BeatemUpActionSet();
        tmpActionSet.Load(currentActionSet.Save());
        tmpActionSet.Device = currentActionSet.Device;
        // Listening is restricted to controller input, with keys, mouse and scroll excluded.
        // Duplicate bindings are allowed here because apply rejects duplicates itself by comparing
        // label text.
        tmpActionSet.ListenOptions.IncludeMouseButtons = false;
        tmpActionSet.ListenOptions.IncludeModifiersAsFirstClassKeys = false;
        tmpActionSet.ListenOptions.IncludeMouseScrollWheel = false;
        tmpActionSet.ListenOptions.AllowDuplicateBindingsPerSet = true;

        tmpActionSet.ListenOptions.IncludeKeys = false;
        tmpActionSet.ListenOptions.IncludeControllers = true;
        tmpActionSet.ListenOptions.IncludeUnknownControllers = true;
        tmpActionSet.ListenOptions.IncludeNonStandardControls = true;

        assignTimer = assignDuration;

        // Stops listening on the first control found and hides the panel; returning true lets
        // InControl add the binding, which then triggers OnBindingAdded.
        tmpActionSet.ListenOptions.OnBindingFound = (action, binding) =>
        {
            action.StopListeningForBinding();
            if (KeyListenerUI.activeSelf)
            {
                KeyListenerUI.SetActive(false);
            }
            return true;
        };

        // Initial callback targets the punch label because the cursor starts on row 0 with
        // previousArrowPos also 0, so UpdateBtn will not install a callback until the cursor
        // moves. The new label colour marks the row as changed until apply or leaving the menu
        // resets it to white.
        tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) =>
        {
            action.ClearBindings();
            action.AddDefaultBinding(binding);
            punchInputTxt.text = binding.Name;
            Color newCol;
            if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol))
            {
                punchInputTxt.color = newCol;
            }
        };
        // At -1 the Update switch hits its default case for one frame, so a press made in the
        // enabling frame activates no row; the coroutine sets row 0 on the next frame.
        arrowPos = -1;
        previousArrowPos = 0;

        StartCoroutine(InitArrowPos());
    }

    IEnumerator InitArrowPos()
    {
        // Waits exactly one frame.
        yield return null;
        arrowPos = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (arrowPos)
        {
            case 0:
                UpdatePunchInput();
                break;
            case 1:
                UpdateKickInput();
                break;
            case 2:
                UpdateJumpInput();
                break;
            case 3:
                UpdateFuryInput();
                break;
            case 4:
                UpdatePickUpInput();
                break;
            case 5:
                UpdateApplyBtn();
                break;
            case 6:
                UpdateReturnBtn();
                break;
            default:
                break;
        }

        // Navigation and focus are frozen while the listening panel is open, so moving the stick
        // to bind it does not also move the cursor.
        if (KeyListenerUI.activeSelf)
        {
            return;
        }

        UpdateArrowPos();
        UpdateFocus(arrowPos);
    }

    /// <summary>
    /// Stick or d-pad values of at least 0.4 count as a press, and each move locks input for 0.25 s
    /// through the global manager. Down goes 0→1…4→5, and from 5 or 6 wraps to 0; Up goes from 0 to
    /// 6 (wrapping) and from 5 or 6 to 4. Left and Right only switch between 5 and 6 and do nothing
    /// on the rows.
    /// </summary>
    void UpdateArrowPos()
    {
        if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos < 5)
            {
                previousArrowPos = arrowPos;
                arrowPos++;
            }
            else
            {
                previousArrowPos = arrowPos;
                arrowPos = 0;
            }
        }
        else if (currentActionSet.PA_Up.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos < 5)
            {
                previousArrowPos = arrowPos;
                arrowPos--;
                if (arrowPos < 0)
                {
                    arrowPos = 6;
                }
            }
            else
            {
                previousArrowPos = arrowPos;
                arrowPos = 4;
            }
        }
        else if (currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                if (arrowPos == 5)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 6;
                }
                else if (arrowPos == 6)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 5;
                }
            }   
        }
    }

    /// <summary>
    /// Rows use fixed local Y positions, from 58.3 for row 0 down to -70 for row 4; the buttons use
    /// X -272 for apply and 20 for return, and the other axes keep their current values.
    /// </summary>
    void UpdateFocus(int position)
    {
        if (arrowPos < 5)
        {
            //arrow pos sur les sets
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;

            float newY = 58.3f;

            switch (arrowPos)
            {
                case 0:
                    newY = 58.3f;
                    break;
                case 1:
                    newY = 27.0f;
                    break;
                case 2:
                    newY = -5.5f;
                    break; 
                case 3:
                    newY = -37.0f;
                    break;
                case 4:
                    newY = -70.0f;
                    break;
                default:
                    break;
            }
            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, newY, cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else
        {
            //arrow pos sur les choix
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;

            float newX = -272;

            if (arrowPos == 5)
            {
                newX = -272;
            }
            else if (arrowPos == 6)
            {
                newX = 20;
            }
            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(newX, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);
        }
    }

    /// <summary>
    /// Called every frame while the cursor is on a row. A confirm press, read from currentActionSet
    /// so it uses the saved mapping, toggles the listening panel: opening it resets the timer,
    /// shows the action's name and starts listening on the tmp action. Closing it by a second press
    /// only hides the panel.
    /// </summary>
    void UpdateBtn(Text inputTxt, PlayerAction playerAction, string actionStr)
    {
        if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            if (KeyListenerUI.activeSelf)
            {
                KeyListenerUI.SetActive(false);
                soundManager.PlayMenuApply();
            }
            else
            {
                KeyListenerUI.SetActive(true);
                assignTimer = assignDuration;
                actionTxt.GetComponent<Text>().text = actionStr;
                playerAction.ListenForBinding();
            }
        }

        // The countdown runs every frame on a row, even when the panel is closed, and clamps at
        // exactly 0 so the equality test below matches. With assignDuration 5 at 60 fps, the panel
        // closes after about 300 frames.
        if (assignTimer > 0)
        {
            assignTimer -= Time.deltaTime;
        }
        else
        {
            assignTimer = 0;
        }

        if (KeyListenerUI.activeSelf && assignTimer == 0)
        {
            KeyListenerUI.SetActive(false);
            playerAction.StopListeningForBinding();
        }

        // On the first frame on a new row, the shared callback is rebuilt around this row's label.
        // Without this step a new binding would update whichever label was captured last.
        if (previousArrowPos != arrowPos)
        {
            previousArrowPos = arrowPos;
            tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) =>
            {
                action.ClearBindings();
                action.AddDefaultBinding(binding);
                inputTxt.text = binding.Name;
                Color newCol;
                if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol))
                {
                    inputTxt.color = newCol;
                }
            };
            
        }
    }

    void UpdatePunchInput()
    {
        // The same localised line indices as the row titles set in OnEnable, shown on the
        // listening panel.
        string actionStr = langRecords.GetLine(169);
        UpdateBtn(punchInputTxt, tmpActionSet.PA_Punch, actionStr);
    }

    void UpdateKickInput()
    {
        string actionStr = langRecords.GetLine(170);
        UpdateBtn(kickInputTxt, tmpActionSet.PA_Kick, actionStr);
    }

    void UpdateJumpInput()
    {
        string actionStr = langRecords.GetLine(171);
        UpdateBtn(jumpInputTxt, tmpActionSet.PA_Jump, actionStr);
    }

    void UpdateFuryInput()
    {
        string actionStr = langRecords.GetLine(172);
        UpdateBtn(furyInputTxt, tmpActionSet.PA_Fury, actionStr);
    }

    void UpdatePickUpInput()
    {
        string actionStr = langRecords.GetLine(173);
        UpdateBtn(useInputTxt, tmpActionSet.PA_PickUp, actionStr);
    }

    /// <summary>
    /// While the alert is showing, a confirm press only hides it. Otherwise the labels must pass
    /// two checks before anything is saved, and the first failure shows its message in alert child
    /// 1 and returns.
    /// </summary>
    void UpdateApplyBtn()
    {
        if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);
            if (AlertUI.activeSelf)
            {
                AlertUI.SetActive(false);
            }
            else
            {
                foreach (Text txt in inputTxtManette)
                {
                    string msg1 = string.Empty;
                    // A label equal to the localised text at index 174 counts as an unbound
                    // action.
                    if (txt.text == langRecords.GetLine(174)) //none
                    {
                        msg1 = langRecords.GetLine(175);
                        AlertUI.transform.GetChild(1).GetComponent<Text>().text = msg1;
                        AlertUI.SetActive(true);
                        return;
                    }
                }

                List<string> tempList = new List<string>();
                foreach (Text txt in inputTxtManette)
                {
                    tempList.Add(txt.text);
                }
                // Collects each label text that appears more than once, e.g. labels A, B, A, C, D
                // give [A]; a non-empty list blocks apply.
                List<string> duplicates = tempList.GroupBy(x => x).Where(g => g.Count() > 1).Select(y => y.Key).ToList();
                if (duplicates.Count != 0)
                {
                    foreach (string str in duplicates)
                    {
                        Debug.Log(str);
                    }

                    string msg2 = langRecords.GetLine(176);
                    AlertUI.transform.GetChild(1).GetComponent<Text>().text = msg2;
                    AlertUI.SetActive(true);
                    return;
                }
                else
                {
                    //appliquer modif du set
                    Debug.Log("no alert");
                    // Order: the working copy becomes the live menu set, which is then saved under
                    // the "player1Actions" PlayerPrefs key and loaded into the global player-one
                    // set. PlayerPrefs.Save writes it to disk.
                    currentActionSet.Load(tmpActionSet.Save());
                    PlayerPrefs.SetString("player1Actions", currentActionSet.Save());
                    globalDataManager.player1Actions.Load(currentActionSet.Save());
                    PlayerPrefs.Save();

                    foreach (Text txt in inputTxtManette)
                    {
                        txt.color = Color.white;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same confirm test as the other buttons; it hides this menu, shows parent child 8 and clears
    /// the change colouring. tmpActionSet is not applied.
    /// </summary>
    public void UpdateAssignControllerBtn()
    {
        if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            soundManager.PlayMenuBack();
            this.gameObject.SetActive(false);
            transform.parent.GetChild(8).gameObject.SetActive(true);
            foreach (Text txt in inputTxtManette)
            {
                txt.color = Color.white;
            }
        }
    }

    /// <summary>
    /// forceClose lets a caller close the menu without a button press. Unapplied bindings are
    /// dropped, since the next OnEnable rebuilds both sets from the global one; parent child 0 is
    /// shown instead.
    /// </summary>
    public void UpdateReturnBtn(bool forceClose = false)
    {
        if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed || forceClose)
        {
            globalDataManager.lockKeyPress(0.25f);

            soundManager.PlayMenuBack();
            this.gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);
            foreach (Text txt in inputTxtManette)
            {
                txt.color = Color.white;
            }
        }
    }
}
