/*
 * Lets player 1 rebind ten keyboard actions from a menu. On enable, it copies the saved player 1
 * keyboard bindings into two sets. currentActionSet drives menu navigation and confirm keys, and
 * tmpActionSet receives the newly captured keys. Each frame, Update dispatches on arrowPos: rows
 * 0–9 go through UpdateBtn, which opens the key listener and points the binding callback at that
 * row's label, while row 10 applies and row 11 returns. Apply checks the labels and only then
 * copies tmpActionSet into currentActionSet, PlayerPrefs and the global manager. Returning without
 * applying leaves all three untouched, and the next OnEnable reloads from the global set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InControl;
using System.Linq;

public class ControlSettingsKeyboardHome : MonoBehaviour
{

    // Attributes set in Inspector
    public BeatemUpActionSet currentActionSet;
    public GameObject titleGO;
    public GameObject punchInputGO, kickInputGO, jumpInputGO, furyInputGO, useInputGO, enterInputGO, leftInputGO, rightInputGO, downInputGO, upInputGO;

    public GameObject punchTitleGO;
    public GameObject kickTitleGO;
    public GameObject jumpTitleGO;
    public GameObject furyTitleGO;
    public GameObject useTitleGO;
    public GameObject enterTitleGO;
    public GameObject leftTitleGO;
    public GameObject rightTitleGO;
    public GameObject downTitleGO;
    public GameObject upTitleGO;
    public GameObject applyTitleGO;
    public GameObject returnTitleGO;


    // Local declarations
    private Text titleTxt;

    private Text punchTxt;
    private Text kickTxt;
    private Text jumpTxt;
    private Text furyTxt;
    private Text useTxt;
    private Text enterTxt;
    private Text leftTxt;
    private Text rightTxt;
    private Text downTxt;
    private Text upTxt;
    private Text applyTxt;
    private Text returnTxt;

    /// <summary>
    /// Labels showing each action's first binding name. Apply checks these texts, not the bindings
    /// themselves.
    /// </summary>
    private Text punchInputTxt, kickInputTxt, jumpInputTxt, furyInputTxt, useInputTxt, enterInputTxt, leftInputTxt, rightInputTxt, downInputTxt, upInputTxt;
    public GameObject cadreInput;
    public GameObject cadreBtn;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    /// <summary>
    /// Holds the ten binding labels. Apply iterates it for its checks, and Apply and Return reset
    /// its colours.
    /// </summary>
    private List<Text> inputTxtKeyboard;

    /// <summary>
    /// Selected row: 0–9 are Up, Down, Left, Right, Punch, Kick, Jump, PickUp, Fury and Enter, 10
    /// is Apply and 11 is Return. It is -1 for the first frame after enable.
    /// </summary>
    private int arrowPos;
    /// <summary>
    /// Compared with arrowPos in UpdateBtn to detect that the selection moved, so the binding
    /// callback can be retargeted.
    /// </summary>
    private int previousArrowPos;

    GameObject KeyListenerUI;
    GameObject AlertUI;

    private Text assignBtnTxt;
    private Text actionTxt;

    /// <summary>
    /// Seconds left before an open key listener closes by itself. It is reset to assignDuration
    /// each time the listener opens.
    /// </summary>
    private float assignTimer;
    private float assignDuration;
    private SoundManager soundManager;

    /// <summary>
    /// Working copy that receives captured keys. Only Apply copies it into currentActionSet.
    /// </summary>
    private BeatemUpActionSet tmpActionSet;

    void Awake(){
        // Siblings 3 and 4 of the parent are taken as the key listener panel and the alert panel.
        // Children 1 and 2 of the listener are its prompt text and action-name text.
        KeyListenerUI = this.transform.parent.GetChild(3).gameObject;
        AlertUI = this.transform.parent.GetChild(4).gameObject;
        assignBtnTxt = KeyListenerUI.transform.GetChild(1).GetComponent<Text>();
        actionTxt = KeyListenerUI.transform.GetChild(2).GetComponent<Text>();
        assignDuration = 5f;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        langRecords = globalDataManager.GetComponent<LangRecords>();

        // Load(Save()) builds a separate set from the global bindings, so edits here don't reach
        // globalDataManager before Apply.
        currentActionSet = new BeatemUpActionSet();
        currentActionSet.Load(globalDataManager.player1ActionsKeyboard.Save());
        titleTxt = titleGO.GetComponent<Text>();
        punchTxt = punchTitleGO.GetComponent<Text>();
        kickTxt = kickTitleGO.GetComponent<Text>();
        jumpTxt = jumpTitleGO.GetComponent<Text>();
        furyTxt = furyTitleGO.GetComponent<Text>();
        applyTxt = applyTitleGO.GetComponent<Text>();
        useTxt = useTitleGO.GetComponent<Text>();
        enterTxt = enterTitleGO.GetComponent<Text>();
        leftTxt = leftTitleGO.GetComponent<Text>();
        rightTxt = rightTitleGO.GetComponent<Text>();
        upTxt = upTitleGO.GetComponent<Text>();
        downTxt = downTitleGO.GetComponent<Text>();
        returnTxt = returnTitleGO.GetComponent<Text>();
        punchInputTxt = punchInputGO.GetComponent<Text>();
        kickInputTxt = kickInputGO.GetComponent<Text>();
        jumpInputTxt = jumpInputGO.GetComponent<Text>();
        furyInputTxt = furyInputGO.GetComponent<Text>();
        useInputTxt = useInputGO.GetComponent<Text>();
        enterInputTxt = enterInputGO.GetComponent<Text>();
        leftInputTxt = leftInputGO.GetComponent<Text>();
        rightInputTxt = rightInputGO.GetComponent<Text>();
        upInputTxt = upInputGO.GetComponent<Text>();
        downInputTxt = downInputGO.GetComponent<Text>();

        titleTxt.text = langRecords.GetLine(177);
        assignBtnTxt.text = langRecords.GetLine(168);
        applyTxt.text = langRecords.GetLine(112);
        returnTxt.text = langRecords.GetLine(102);

        punchTxt.text = langRecords.GetLine(169);
        kickTxt.text = langRecords.GetLine(170);
        jumpTxt.text = langRecords.GetLine(171);
        furyTxt.text = langRecords.GetLine(172);
        useTxt.text = langRecords.GetLine(173);
        enterTxt.text = langRecords.GetLine(179);
        leftTxt.text = langRecords.GetLine(180);
        rightTxt.text = langRecords.GetLine(181);
        upTxt.text = langRecords.GetLine(182);
        downTxt.text = langRecords.GetLine(183);

        // Each label shows only binding 0. The OnBindingAdded callback keeps each rebound action
        // at a single binding.
        punchInputTxt.text = currentActionSet.PA_Punch.Bindings[0].Name;
        kickInputTxt.text = currentActionSet.PA_Kick.Bindings[0].Name;
        jumpInputTxt.text = currentActionSet.PA_Jump.Bindings[0].Name;
        furyInputTxt.text = currentActionSet.PA_Fury.Bindings[0].Name;
        useInputTxt.text = currentActionSet.PA_PickUp.Bindings[0].Name;
        enterInputTxt.text = currentActionSet.PA_Enter.Bindings[0].Name;
        leftInputTxt.text = currentActionSet.PA_Left.Bindings[0].Name;
        rightInputTxt.text = currentActionSet.PA_Right.Bindings[0].Name;
        upInputTxt.text = currentActionSet.PA_Up.Bindings[0].Name;
        downInputTxt.text = currentActionSet.PA_Down.Bindings[0].Name;

        inputTxtKeyboard = new List<Text>();
        inputTxtKeyboard.Add(punchInputTxt);
        inputTxtKeyboard.Add(kickInputTxt);
        inputTxtKeyboard.Add(jumpInputTxt);
        inputTxtKeyboard.Add(furyInputTxt);
        inputTxtKeyboard.Add(useInputTxt);
        inputTxtKeyboard.Add(enterInputTxt);
        inputTxtKeyboard.Add(leftInputTxt);
        inputTxtKeyboard.Add(rightInputTxt);
        inputTxtKeyboard.Add(upInputTxt);
        inputTxtKeyboard.Add(downInputTxt);

        tmpActionSet = new BeatemUpActionSet();
        tmpActionSet.Load(currentActionSet.Save());
        tmpActionSet.Name = currentActionSet.Name;
        // Listening accepts keyboard keys only. Duplicate bindings are allowed while listening, so
        // Apply is where clashing keys are rejected.
        tmpActionSet.ListenOptions.IncludeMouseButtons = false;
        tmpActionSet.ListenOptions.IncludeModifiersAsFirstClassKeys = false;
        tmpActionSet.ListenOptions.IncludeMouseScrollWheel = false;
        tmpActionSet.ListenOptions.AllowDuplicateBindingsPerSet = true;
        tmpActionSet.ListenOptions.IncludeKeys = true;
        tmpActionSet.ListenOptions.IncludeControllers = false;
        tmpActionSet.ListenOptions.IncludeUnknownControllers = false;
        tmpActionSet.ListenOptions.IncludeNonStandardControls = false;

        assignTimer = assignDuration;
        // Fires when a key is captured: it stops listening and hides the listener panel. Returning
        // true lets the binding be added.
        tmpActionSet.ListenOptions.OnBindingFound = (action, binding) => {
            action.StopListeningForBinding();
            if (KeyListenerUI.activeSelf)
            {
                KeyListenerUI.SetActive(false);
            }
            return true;
        };

        // The first handler targets the Up label because row 0 is Up and previousArrowPos starts
        // at 0, so UpdateBtn installs no handler until the selection first moves. The handler
        // replaces the action's bindings with the captured key and tints the label as changed
        // until Apply or Return sets it back to white.
        tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) => {
            action.ClearBindings();
            action.AddDefaultBinding(binding);
            upInputTxt.text = binding.Name;

            Color newCol;

            if(ColorUtility.TryParseHtmlString("#FF5858FF", out newCol))
            {
                upInputTxt.color = newCol;
            }
        };

        // While arrowPos is -1 it matches no case in Update, so no row reacts to confirm keys.
        // InitArrowPos selects row 0 on the next frame.
        arrowPos = -1;
        previousArrowPos = 0;
        StartCoroutine(InitArrowPos());
    }

    IEnumerator InitArrowPos()
    {
        // Waits one frame before selecting row 0.
        yield return null;
        arrowPos = 0;
    }


    // Update is called once per frame
    void Update()
    {
        switch (arrowPos)
        {
            case 0:
                UpdateUpInput();
                break;
            case 1:
                UpdateDownInput();
                break;
            case 2:
                UpdateLeftInput();
                break;
            case 3:
                UpdateRightInput();
                break;
            case 4:
                UpdatePunchInput();
                break;
            case 5:
                UpdateKickInput();
                break;
            case 6:
                UpdateJumpInput();
                break;
            case 7:
                UpdatePickUpInput();
                break;
            case 8:
                UpdateFuryInput();
                break;
            case 9:
                UpdateStartInput();
                break;
            case 10:
                UpdateApplyBtn();
                break;
            case 11:
                UpdateReturnBtn();
                break;
        }
        // Navigation and focus are frozen while the key listener is open, so a navigation key
        // pressed then is taken only as the new binding.
        if(!KeyListenerUI.activeSelf)
        {
            UpdateArrowPos();
            UpdateFocus(arrowPos);
        }
    }

    /// <summary>
    /// Moves the selection using currentActionSet, at most once per 0.25 s key lock, treating a
    /// Value of 0.4 or more as pressed. Down steps 0→…→9→10, and from 10 or 11 it wraps to 0. Up
    /// from 0 wraps to 11, and from 10 or 11 it goes to 9. Left and Right only toggle between 10
    /// and 11 and do nothing on rows 0–9.
    /// </summary>
    void UpdateArrowPos()
    {
        if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos < 10)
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
            if (arrowPos < 10)
            {
                previousArrowPos = arrowPos;
                arrowPos--;
                if (arrowPos < 0)
                {
                    // Up from row 0 lands on Return.
                    arrowPos = 11;
                }
            }
            else
            {
                previousArrowPos = arrowPos;
                // Up from either button lands on the last binding row.
                arrowPos = 9;
            }
        }
        else if (currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                if (arrowPos == 10)
                {
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 11;
                }
                else if (arrowPos == 11)
                {
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 10;
                }
            }
        }
    }

    /// <summary>
    /// Shows the row frame for rows below 10 and the button frame for 10–11, then moves the visible
    /// frame to the selected slot.
    /// </summary>
    void UpdateFocus(int position)
    {
        if (arrowPos < 10)
        {
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;
            // 58.3 is kept only when arrowPos matches no case, which happens while it is -1 on the
            // first frame.
            float newY = 58.3f;
            switch (arrowPos)
            {
                case 0:
                    newY = 95.5f;
                    break;
                case 1:
                    newY = 70f;
                    break;
                case 2:
                    newY = 44f;
                    break;
                case 3:
                    newY = 17f;
                    break;
                case 4:
                    newY = -9.5f;
                    break;
                case 5:
                    newY = -35.5f;
                    break;
                case 6:
                    newY = -61.5f;
                    break;
                case 7:
                    newY = -88f;
                    break;
                case 8:
                    newY = -115f;
                    break;
                case 9:
                    newY = -141.5f;
                    break;
            }
            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, newY, cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;
            // -272 is always replaced: row 10 puts the frame at -15, and row 11 at 295.
            float newX = -272f;
            if (arrowPos == 10)
            {
                newX = -15f;
            }
            else
            {
                newX = 295f;
            }
            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(newX, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);
        }
    }

    /// <summary>
    /// Per-frame handling of a binding row. A confirm key read from currentActionSet toggles the
    /// listener: opening it resets the timer, shows actionStr and starts listening on the
    /// tmpActionSet action, while closing it plays the apply sound. When the row has changed since
    /// the last call, OnBindingAdded is re-pointed at inputTxt, so the captured key's name lands on
    /// this row's label.
    /// </summary>
    private void UpdateBtn(Text inputTxt, PlayerAction playerAction, string actionStr)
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
        // Counts down by the frame time. A timer that goes below zero is set to exactly 0 on the
        // next frame, which the == 0 test relies on; after about 5 s an open listener is hidden
        // and stops listening.
        assignTimer = assignTimer > 0 ? assignTimer - Time.deltaTime : 0;
        if(KeyListenerUI.activeSelf && assignTimer == 0)
        {
            KeyListenerUI.SetActive(false);
            playerAction.StopListeningForBinding();
        }
        if (previousArrowPos != arrowPos)
        {
            previousArrowPos = arrowPos;

            // The closure captures inputTxt, so it has to be replaced whenever the selected row
            // changes.
            tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) => {
                action.ClearBindings();
                action.AddDefaultBinding(binding);
                inputTxt.text = binding.Name;
                Color newCol;

                if(ColorUtility.TryParseHtmlString("#FF5858FF", out newCol))
                {
                    inputTxt.color = newCol;
                }
            };
        }
    }

    /// <summary>
    /// Each wrapper passes a row's label, the matching tmpActionSet action and the action's
    /// localized name.
    /// </summary>
    private void UpdatePunchInput()
    {
        string str = langRecords.GetLine(169);
        UpdateBtn(punchInputTxt, tmpActionSet.PA_Punch, str);
    }

    private void UpdateKickInput()
    {
        string str = langRecords.GetLine(170);
        UpdateBtn(kickInputTxt, tmpActionSet.PA_Kick, str);
    }

    private void UpdateJumpInput()
    {
        string str = langRecords.GetLine(171);
        UpdateBtn(jumpInputTxt, tmpActionSet.PA_Jump, str);
    }

    private void UpdateFuryInput()
    {
        string str = langRecords.GetLine(172);
        UpdateBtn(furyInputTxt, tmpActionSet.PA_Fury, str);
    }

    private void UpdatePickUpInput()
    {
        string str = langRecords.GetLine(173);
        UpdateBtn(useInputTxt, tmpActionSet.PA_PickUp, str);
    }

    private void UpdateStartInput()
    {
        string str = langRecords.GetLine(179);
        UpdateBtn(enterInputTxt, tmpActionSet.PA_Enter, str);
    }

    private void UpdateLeftInput()
    {
        string str = langRecords.GetLine(180);
        UpdateBtn(leftInputTxt, tmpActionSet.PA_Left, str);
    }

    private void UpdateRightInput()
    {
        string str = langRecords.GetLine(181);
        UpdateBtn(rightInputTxt, tmpActionSet.PA_Right, str);
    }

    private void UpdateUpInput()
    {
        string str = langRecords.GetLine(182);
        UpdateBtn(upInputTxt, tmpActionSet.PA_Up, str);
    }

    private void UpdateDownInput()
    {
        string str = langRecords.GetLine(183);
        UpdateBtn(downInputTxt, tmpActionSet.PA_Down, str);
    }

    private void UpdateApplyBtn()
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
                foreach(Text txt in inputTxtKeyboard)
                {
                    string alertMessage = string.Empty;
                    if(txt.text == langRecords.GetLine(174))
                    {
                        alertMessage = langRecords.GetLine(175);
                        AlertUI.transform.GetChild(1).GetComponent<Text>().text = alertMessage;
                        AlertUI.SetActive(true);
                        return;
                    }
                }
                // Rejects keys that player 2's keyboard set already uses, compared by binding
                // name.
                foreach(Text txt in inputTxtKeyboard)
                {
                    foreach(PlayerAction pa in globalDataManager.player2ActionsKeyboard.Actions )
                    {

                        if (txt.text == pa.Bindings[0].Name)
                        {
                            string alertMessage = string.Empty;
                            if(txt.text == pa.Bindings[0].Name)
                            {
                                alertMessage = langRecords.GetLine(184);
                            }
                            AlertUI.transform.GetChild(1).GetComponent<Text>().text = alertMessage;
                            AlertUI.SetActive(true);
                            return;
                        }
                    }
                }
                
                List<string> alertList = new List<string>();
                foreach(Text txt in inputTxtKeyboard)
                {
                    alertList.Add(txt.text);
                }

                // Example: labels Z, X, Z group into Z with two entries, so duplicates is [Z] and
                // the alert opens.
                List<string> duplicates = alertList.GroupBy(x => x).Where(g => g.Count() > 1).Select(y => y.Key).ToList();

                if (duplicates.Count != 0)
                {
                    foreach(string s in duplicates)
                    {
                        Debug.Log(s);
                    }
                    string alertMessage = langRecords.GetLine(176);
                    AlertUI.transform.GetChild(1).GetComponent<Text>().text = alertMessage;
                    AlertUI.SetActive(true);
                    return;
                }
                else
                {
                    Debug.Log("no alert");
                    // Commit: tmpActionSet replaces currentActionSet, is stored in PlayerPrefs
                    // under player1ActionsKeyboard and is loaded into the global set.
                    // PlayerPrefs.Save then writes it out.
                    currentActionSet.Load(tmpActionSet.Save());
                    PlayerPrefs.SetString("player1ActionsKeyboard", currentActionSet.Save());
                    globalDataManager.player1ActionsKeyboard.Load(currentActionSet.Save());
                    PlayerPrefs.Save();
                    // White marks the labels as saved, clearing the changed tint.
                    foreach(Text txt in inputTxtKeyboard)
                    {
                        txt.color = Color.white;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Goes back to sibling 0 of the parent without applying. Changes in tmpActionSet are dropped
    /// because OnEnable rebuilds both sets from the global bindings. forceClose closes the panel
    /// without a key press.
    /// </summary>
    public void UpdateReturnBtn(bool forceClose = false)
    {
        if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed || forceClose)
        {
            globalDataManager.lockKeyPress(0.25f);
            this.soundManager.PlayMenuBack();
            this.gameObject.SetActive(false);
            this.transform.parent.GetChild(0).gameObject.SetActive(true);
            foreach(Text txt in inputTxtKeyboard)
            {
                txt.color = Color.white;
            }
        }
    }
}
