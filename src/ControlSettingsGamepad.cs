/*
 * Runs a gamepad rebinding menu for one player. On enable it fills localized labels from
 * currentActionSet and copies that set into a scratch set, tmpActionSet, which listens only for
 * controller input. Update runs the handler for the focused entry and then moves an eight-position
 * cursor: five action rows, then apply, assign-controller and return. Confirming on a row opens
 * the listener panel and listens on the matching scratch action. The found binding replaces that
 * action's bindings and recolors the row label. Apply checks the labels, loads the scratch set
 * into currentActionSet and writes it to PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using InControl;

public class ControlSettingsGamepad : MonoBehaviour
{
    /// <summary>
    /// Live set used to read cursor movement and confirm presses, and the target that apply loads
    /// into. It must be assigned before the object is enabled, because OnEnable reads it at once.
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
    public GameObject assignControllerTitleGO;
    public GameObject applyTitleGO;
    public GameObject returnTitleGO;
    Text titleTxt;
    Text punchTxt;
    Text kickTxt;
    Text jumpTxt;
    Text furyTxt;
    Text useTxt;
    Text assignControllerTxt;
    Text applyTxt;
    Text returnTxt;
    Text punchInputTxt;
    Text kickInputTxt;
    Text jumpInputTxt;
    Text furyInputTxt;
    Text useInputTxt;
    public GameObject cadreInput;
    public GameObject cadreBtn;
    GlobalDataManager globalDataManager;
    LangRecords langRecords;
    /// <summary>
    /// The five row labels in cursor order (punch, kick, jump, fury, use). Apply checks them, and
    /// the exit buttons reset their colour to white.
    /// </summary>
    List<Text> inputTxtManette;
    /// <summary>
    /// Cursor index: 0 to 4 are the action rows, 5 is apply, 6 is assign controller and 7 is
    /// return.
    /// </summary>
    int arrowPos;
    /// <summary>
    /// Position that UpdateBtn last handled. When it differs from arrowPos, the binding callback is
    /// moved to the newly focused row's label.
    /// </summary>
    int previousArrowPos;
    GameObject KeyListenerUI;
    GameObject AlertUI;
    Text assignBtnTxt;
    Text actionTxt;
    /// <summary>
    /// Countdown in seconds for an open listener panel. It restarts from assignDuration whenever
    /// listening begins.
    /// </summary>
    float assignTimer;
    float assignDuration;
    SoundManager soundManager;
    /// <summary>
    /// Scratch copy that receives new bindings, so currentActionSet keeps its bindings until apply
    /// succeeds.
    /// </summary>
    BeatemUpActionSet tmpActionSet;

    void Awake ()
    {
        // Depends on sibling order under the parent: child 3 is the listener panel and child 4 is
        // the alert panel. Inside the listener panel, child 1 holds the prompt text and child 2
        // holds the action name.
        KeyListenerUI = transform.parent.GetChild(3).gameObject;
        AlertUI = transform.parent.GetChild(4).gameObject;
        assignBtnTxt = KeyListenerUI.transform.GetChild(1).GetComponent<Text>();
        actionTxt = KeyListenerUI.transform.GetChild(2).GetComponent<Text>();
        assignDuration = 5f;
    }

    void Start ()
    {
    }

    void OnEnable () 
    { 
        // Scene objects are found by name on every enable. If one is absent, Find returns null and
        // the GetComponent call throws.
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        titleTxt = titleGO.GetComponent<Text>();
        punchTxt = punchTitleGO.GetComponent<Text>();
        kickTxt = kickTitleGO.GetComponent<Text>();
        jumpTxt = jumpTitleGO.GetComponent<Text>();
        furyTxt = furyTitleGO.GetComponent<Text>();
        applyTxt = applyTitleGO.GetComponent<Text>();
        useTxt = useTitleGO.GetComponent<Text>();
        assignControllerTxt = assignControllerTitleGO.GetComponent<Text>();
        returnTxt = returnTitleGO.GetComponent<Text>();
        punchInputTxt = punchInputGO.GetComponent<Text>();
        kickInputTxt = kickInputGO.GetComponent<Text>();
        jumpInputTxt = jumpInputGO.GetComponent<Text>();
        furyInputTxt = furyInputGO.GetComponent<Text>();
        useInputTxt = useInputGO.GetComponent<Text>();
        
        if(currentActionSet.Device == globalDataManager.player1Actions.Device)
        {
            titleTxt.text = langRecords.GetLine(167);  
        }
        else
        {
            titleTxt.text = langRecords.GetLine(186);   
        }
        assignBtnTxt.text = langRecords.GetLine(168);
        applyTxt.text = langRecords.GetLine(112);
        returnTxt.text = langRecords.GetLine(102);
        assignControllerTxt.text = langRecords.GetLine(72);
        punchTxt.text = langRecords.GetLine(169);
        kickTxt.text = langRecords.GetLine(170);
        jumpTxt.text = langRecords.GetLine(171);
        furyTxt.text = langRecords.GetLine(172);
        useTxt.text = langRecords.GetLine(173);
        // Each row shows the name of the action's first binding, so every action needs at least
        // one binding or the index throws.
        punchInputTxt.text = currentActionSet.PA_Punch.Bindings[0].Name;
        kickInputTxt.text = currentActionSet.PA_Kick.Bindings[0].Name;
        jumpInputTxt.text = currentActionSet.PA_Jump.Bindings[0].Name;
        furyInputTxt.text = currentActionSet.PA_Fury.Bindings[0].Name;
        useInputTxt.text = currentActionSet.PA_PickUp.Bindings[0].Name;

        // The order added here must match cursor rows 0 to 4, which UpdatePunchInput through
        // UpdatePickUpInput also follow.
        inputTxtManette = new List<Text>();
        inputTxtManette.Add(punchInputTxt);
        inputTxtManette.Add(kickInputTxt);
        inputTxtManette.Add(jumpInputTxt);
        inputTxtManette.Add(furyInputTxt);
        inputTxtManette.Add(useInputTxt);

        // The copy goes through Save and Load, so the two sets hold separate bindings. The device
        // is assigned afterwards so both sets point at the same controller.
        tmpActionSet = new BeatemUpActionSet();
        tmpActionSet.Load(currentActionSet.Save());
        tmpActionSet.Device = currentActionSet.Device;
        // Keyboard keys, mouse buttons and scroll wheel are excluded, while standard, unknown and
        // non-standard controller controls are allowed. Duplicates are accepted here, and apply
        // reports them later from the labels.
        tmpActionSet.ListenOptions.IncludeMouseButtons = false;
		tmpActionSet.ListenOptions.IncludeModifiersAsFirstClassKeys = false;
		tmpActionSet.ListenOptions.IncludeMouseScrollWheel = false;
		tmpActionSet.ListenOptions.AllowDuplicateBindingsPerSet = true;
		tmpActionSet.ListenOptions.IncludeKeys = false;
        tmpActionSet.ListenOptions.IncludeControllers = true;
        tmpActionSet.ListenOptions.IncludeUnknownControllers = true;
        tmpActionSet.ListenOptions.IncludeNonStandardControls = true;
        assignTimer = assignDuration;                    
        // When a binding is found, listening stops and the panel hides. Returning true accepts the
        // binding, which then reaches OnBindingAdded.
        tmpActionSet.ListenOptions.OnBindingFound = (action, binding) =>
        {
            action.StopListeningForBinding();
            if (KeyListenerUI.activeSelf)
            {
                KeyListenerUI.SetActive(false);
            }
            return true;
        };    
        // The first handler targets the punch label because the cursor starts on row 0. It clears
        // the action and adds the new binding as a default binding, so the action ends up with
        // just that one. The parsed colour marks the label as changed but not yet applied.
        tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) =>
        {
            action.ClearBindings();
            action.AddDefaultBinding(binding);
            punchInputTxt.text = binding.Name;
            Color hovered;
            if (ColorUtility.TryParseHtmlString("#FF5858FF", out hovered))
            {
                punchInputTxt.color = hovered;
            }
        };
        arrowPos = 0;
        previousArrowPos = 0;   
    }

    /// <summary>
    /// The focused entry's handler runs first so a confirm press is handled this frame. Navigation
    /// is skipped while the listener panel is open, so stick input made while binding does not move
    /// the cursor.
    /// </summary>
    void Update ()
    {
        switch(arrowPos)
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
                UpdateAssignControllerBtn();
                break;
            case 7:
                UpdateReturnBtn();
                break;
        }

        if (KeyListenerUI.activeSelf)
        {
            return;
        }
      
        UpdateArrowPos();
        UpdateFocus(arrowPos);
    }

    /// <summary>
    /// Each move needs a stick value of at least 0.4 and canPressKey. It then locks input for 0.25
    /// s, which stops one push from moving several steps. Only the first matching direction is
    /// handled, checked in the order down, up, left, right.
    /// </summary>
    void UpdateArrowPos()
    {
        if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            // Down goes from 0 to 4 one row at a time, and 4 leads to 5. From any of 5, 6 or 7 it
            // goes back to row 0.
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
            // Up on rows 0 to 4 goes one row back, and row 0 wraps to 7. From any button it goes
            // to row 4.
            if (arrowPos < 5)
            {
                previousArrowPos = arrowPos;
                arrowPos--; 
                
                if (arrowPos < 0)
                {
                    arrowPos = 7;
                }        
            }
            else
            {
                previousArrowPos = arrowPos;
                arrowPos = 4;
            }
        }
        else if (currentActionSet.PA_Left.Value >= 0.4f && globalDataManager.canPressKey)
        {
            // Left and right only cycle through the three buttons, 5, 6 and 7, wrapping at each
            // end. For example, right from 7 gives 5. On the action rows these directions do
            // nothing, with no lock and no sound.
            if (arrowPos == 5)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                previousArrowPos = arrowPos;
                arrowPos = 7;
            }
            else if (arrowPos == 6)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                previousArrowPos = arrowPos;
                arrowPos = 5;
            }
            else if (arrowPos == 7)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                previousArrowPos = arrowPos;
                arrowPos = 6;
            }
        }
        else if (currentActionSet.PA_Right.Value >= 0.4f && globalDataManager.canPressKey)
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
                arrowPos = 7;
            }
            else if (arrowPos == 7)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                previousArrowPos = arrowPos;
                arrowPos = 5;
            }
        }
    }

    /// <summary>
    /// The position argument is not read; the method uses arrowPos. Only one frame image is shown
    /// at a time: cadreInput is moved to a fixed y for each row, or cadreBtn to a fixed x for each
    /// button.
    /// </summary>
    void UpdateFocus(int position)
    {
        if (arrowPos < 5)
        {
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;  
            float yInputFocus = 58.3f;
            switch(arrowPos)
            {
                case 0:
                    yInputFocus = 58.3f;
                    break;
                case 1:
                    yInputFocus = 27f;
                    break;
                case 2:
                    yInputFocus = -5.5f;
                    break;
                case 3:
                    yInputFocus = -37f;
                    break;
                case 4:
                    yInputFocus = -70f;
                    break;
            }
            // Only y changes; x and z are kept, so the frame slides vertically over the rows.
            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, yInputFocus, cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;
            // Apply is at -272, assign controller at 0 and return at 272. Any arrowPos other than
            // 5 or 6 uses 272.
            float xBtnFocus = -272f;

            if (arrowPos == 5)
            {
                xBtnFocus = -272f;
            }
            else if (arrowPos == 6)
            {
                xBtnFocus = 0f;
            }
            else
            {
                xBtnFocus = 272f;
            }
            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(xBtnFocus, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);
        }
    }

    /// <summary>
    /// Handles one action row. Enter or Punch, Kick, Jump or PickUp on the live set toggles the
    /// listener panel. Opening it restarts the timer, shows the action name and starts listening on
    /// the scratch action passed in. Closing it with a second press plays the apply sound.
    /// </summary>
    void UpdateBtn(Text inputTxt, PlayerAction playerAction, string actionStr)
    {
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)  
        {
            globalDataManager.lockKeyPress(0.25f);
            if(KeyListenerUI.activeSelf)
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

        // update timer
        assignTimer = (assignTimer > 0)? assignTimer - Time.deltaTime : 0;

        // check if timer is at 0
        if(KeyListenerUI.activeSelf && assignTimer == 0)
        {
            // The countdown clamps only after going below zero. For example, 0.01 minus a 0.02 s
            // frame gives -0.01, and the next frame sets it to exactly 0. That is why this
            // equality check eventually matches and closes the panel.
            KeyListenerUI.SetActive(false);
            playerAction.StopListeningForBinding();
        }
        
        // UpdateArrowPos saves the old position before moving. So on the first frame at a new row,
        // for example from 0 to 1, this test is true and the callback is rebuilt to write to that
        // row's label, here kickInputTxt.
        if (previousArrowPos != arrowPos)
        {
            previousArrowPos = arrowPos;  
            tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) =>
            {
                action.ClearBindings();
                action.AddDefaultBinding(binding);
                inputTxt.text = binding.Name;
                Color hovered;

                if (ColorUtility.TryParseHtmlString("#FF5858FF", out hovered))
                {
                    inputTxt.color = hovered;
                }
            }; 
        }       
    }

    void UpdatePunchInput()
    {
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

    void UpdateApplyBtn()
    {
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);
            if (AlertUI.activeSelf)
            {
                AlertUI.SetActive(false);
                return;
            }

            foreach(Text txt in inputTxtManette)
            {
                string alertStr = string.Empty; 
                if(txt.text == langRecords.GetLine(174))
                {
                    alertStr = langRecords.GetLine(175);
                    AlertUI.transform.GetChild(1).GetComponent<Text>().text = alertStr;
                    AlertUI.SetActive(true); 
                    return;
                }
            }

            // check duplicate bindings
            List<string> labels = new List<string>();

            foreach(Text txt in inputTxtManette)
            {
                labels.Add(txt.text);
            }

            List<string> duplicates = labels.GroupBy(x => x)
                                .Where(g => g.Count() > 1)
                                .Select(y => y.Key)
                                .ToList();

            if (duplicates.Count != 0) 
            {
                foreach (string item in duplicates)
                {
                    Debug.Log(item);
                }
                string alertStr = langRecords.GetLine(176);
                AlertUI.transform.GetChild(1).GetComponent<Text>().text = alertStr;
                AlertUI.SetActive(true);
                return;
            }

            Debug.Log("no alert");
            // Commits the scratch bindings to the live set. Saving then goes to the player whose
            // device matches this set's device.
            currentActionSet.Load(tmpActionSet.Save());
        
            // If neither player's device matches, only the live set changes and nothing new is
            // written under either key before PlayerPrefs.Save.
            if (globalDataManager.player1Actions != null && globalDataManager.player1Actions.Device != null && currentActionSet.Device == globalDataManager.player1Actions.Device)
            {   
                PlayerPrefs.SetString("player1Actions", currentActionSet.Save());
                globalDataManager.player1Actions.Load(currentActionSet.Save());
            }
            else if (globalDataManager.player2Actions != null && globalDataManager.player2Actions.Device != null && currentActionSet.Device == globalDataManager.player2Actions.Device)
            {
                PlayerPrefs.SetString("player2Actions", currentActionSet.Save());
                globalDataManager.player2Actions.Load(currentActionSet.Save());
            }
            PlayerPrefs.Save();
            
            // back to color 
            foreach(Text txt in inputTxtManette)
            {
                // After a commit the labels return to white, clearing the colour used for
                // unapplied changes.
                txt.color = Color.white;
            }      
        }
    }

    /// <summary>
    /// Hides this panel and shows the parent's child 8 without applying. OnEnable rebuilds the
    /// scratch set from currentActionSet, so unapplied bindings are dropped.
    /// </summary>
    public void UpdateAssignControllerBtn()
    {
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            soundManager.PlayMenuBack();
            gameObject.SetActive(false);
            transform.parent.GetChild(8).gameObject.SetActive(true);

            // back to color 
            foreach(Text txt in inputTxtManette)
            {
                txt.color = Color.white;
            }
            
        }
    }

    /// <summary>
    /// forceClose lets other code close the panel without a confirm press. It shows the parent's
    /// child 0, and unapplied scratch bindings are not written.
    /// </summary>
    public void UpdateReturnBtn(bool forceClose = false)
    {
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed || forceClose)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuBack();
            gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);
            // back to color 
            foreach(Text txt in inputTxtManette)
            {
                txt.color = Color.white;
            }
        }
    }
}
