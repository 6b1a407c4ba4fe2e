using System.Collections.Generic;
using System.Linq;
using InControl;
#if UNITY_IOS || UNITY_ANDROID
    using UnityEngine.Rendering;
#endif
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlSettingsKeyboard : MonoBehaviour
{
    public BeatemUpActionSet currentActionSet;

    public GameObject titleGO;
    public GameObject punchInputGO;
    public GameObject kickInputGO;
    public GameObject jumpInputGO;
    public GameObject furyInputGO;
    public GameObject useInputGO;
    public GameObject enterInputGO;
    public GameObject leftInputGO;
    public GameObject rightInputGO;
    public GameObject downInputGO;
    public GameObject upInputGO;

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

    private Text punchInputTxt;
    private Text kickInputTxt;
    private Text jumpInputTxt;
    private Text furyInputTxt;
    private Text useInputTxt;
    private Text enterInputTxt;
    private Text leftInputTxt;
    private Text rightInputTxt;
    private Text downInputTxt;
    private Text upInputTxt;

    public GameObject cadreInput;
    public GameObject cadreBtn;
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    private List<Text> inputTxtKeyboard;
    private int arrowPos;
    private int previousArrowPos;
    private GameObject KeyListenerUI;
    private GameObject AlertUI;
    private Text assignBtnTxt;
    private Text actionTxt;
    private float assignTimer;
    private float assignDuration;
    private SoundManager soundManager;

    private BeatemUpActionSet tmpActionSet;

    void Awake() {
        KeyListenerUI = transform.parent.GetChild(3).gameObject;
        AlertUI = transform.parent.GetChild(4).gameObject;
        assignBtnTxt = KeyListenerUI.transform.GetChild(1).GetComponent<Text>();
        actionTxt = KeyListenerUI.transform.GetChild(2).GetComponent<Text>();
        assignDuration = 5f;
    }

    void Start() {}

    void OnEnable() {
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

        if(currentActionSet.Name == "keyboardP1") {
            titleTxt.text = langRecords.GetLine(177);
        } else {
            titleTxt.text = langRecords.GetLine(178);
        }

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
        tmpActionSet.ListenOptions.IncludeMouseButtons = false;
        tmpActionSet.ListenOptions.IncludeModifiersAsFirstClassKeys = false;
        tmpActionSet.ListenOptions.IncludeMouseScrollWheel = false;
        tmpActionSet.ListenOptions.AllowDuplicateBindingsPerSet = true;
        tmpActionSet.ListenOptions.IncludeKeys = true;
        tmpActionSet.ListenOptions.IncludeControllers = false;
        tmpActionSet.ListenOptions.IncludeUnknownControllers = false;
        tmpActionSet.ListenOptions.IncludeNonStandardControls = false;

        assignTimer = assignDuration;

        tmpActionSet.ListenOptions.OnBindingFound = (action, binding) => {
            action.StopListeningForBinding();
            if(KeyListenerUI.activeSelf) {
                KeyListenerUI.SetActive(false);
            }
            return true;
        };
        tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) => {
            action.ClearBindings();
            action.AddDefaultBinding(binding);
            upInputTxt.text = binding.Name;
            if(ColorUtility.TryParseHtmlString("#FF5858FF", out Color temp)) {
                upInputTxt.color = temp;
            }
        };

        arrowPos = 0;
        previousArrowPos = 0;

    }

    // Update is called once per frame
    void Update() {
        switch (arrowPos) {
            case 0: UpdateUpInput(); break;
            case 1: UpdateDownInput(); break;
            case 2: UpdateLeftInput(); break;
            case 3: UpdateRightInput(); break;
            case 4: UpdatePunchInput(); break;
            case 5: UpdateKickInput(); break;
            case 6: UpdateJumpInput(); break;
            case 7: UpdatePickUpInput(); break;
            case 8: UpdateFuryInput(); break;
            case 9: UpdateStartInput(); break;
            case 10: UpdateApplyBtn(); break;
            case 11: UpdateReturnBtn();break;
        }

        if(KeyListenerUI.activeSelf) { return; }

        UpdateArrowPos();
        UpdateFocus(arrowPos);
    }

    void UpdateArrowPos() {
        if(currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey) {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if(arrowPos < 10){
                previousArrowPos = arrowPos;
                arrowPos++;
            } else {
                previousArrowPos = arrowPos;
                arrowPos = 0;
            }
        } else if(currentActionSet.PA_Up.Value >= 0.4f && globalDataManager.canPressKey) {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if(arrowPos < 10){
                previousArrowPos = arrowPos;
                arrowPos--;
                if(arrowPos < 0) {arrowPos = 11; }
            } else {
                previousArrowPos = arrowPos;
                arrowPos = 9;
            }
        } else if(currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f) {
            if(globalDataManager.canPressKey) {
                globalDataManager.lockKeyPress(0.25f);
                if(arrowPos == 10) {
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 11;
                } else if(arrowPos == 11) {
                    soundManager.PlayMenuSelect();
                    previousArrowPos = arrowPos;
                    arrowPos = 10;
                }
            }
        }
    }

    void UpdateFocus(int position) {
        if(arrowPos < 10){
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;

            float posY = 58.3f;
            switch (arrowPos) {
                case 0: posY = 95.5f;   break;
                case 1: posY = 70f;     break;
                case 2: posY = 44f;     break;
                case 3: posY = 17f;     break;
                case 4: posY = -9.5f;   break;
                case 5: posY = -35.5f;  break;
                case 6: posY = -61.5f;  break;
                case 7: posY = -88f;    break;
                case 8: posY = -115;    break;
                case 9: posY = -141.5f; break;
            }

            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(
                cadreInput.GetComponent<RectTransform>().localPosition.x,
                posY,
                cadreInput.GetComponent<RectTransform>().localPosition.z
            );
        } else {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;

            float posX = -272f;
            if(arrowPos == 10) {
                posX = -15f;
            } else {
                posX = 295f;
            }

            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(
                posX,
                cadreBtn.GetComponent<RectTransform>().localPosition.y,
                cadreBtn.GetComponent<RectTransform>().localPosition.z
            );

        }
        
    }

    void UpdateBtn(Text inputTxt, PlayerAction playerAction, string actionStr) {
        if(currentActionSet.PA_Enter.WasPressed || 
        currentActionSet.PA_Punch.WasPressed || 
        currentActionSet.PA_Kick.WasPressed || 
        currentActionSet.PA_Jump.WasPressed || 
        currentActionSet.PA_PickUp.WasPressed) { 
            globalDataManager.lockKeyPress(0.25f);
            if(KeyListenerUI.activeSelf) {
                KeyListenerUI.SetActive(false);
                soundManager.PlayMenuApply();
            } else {
                KeyListenerUI.SetActive(true);
                assignTimer = assignDuration;
                actionTxt.GetComponent<Text>().text = actionStr;
                playerAction.ListenForBinding();
            }
        }

        assignTimer = assignTimer > 0f ? assignTimer - Time.deltaTime : 0f;

        if(KeyListenerUI.activeSelf && assignTimer == 0f) {
            KeyListenerUI.SetActive(false);
            playerAction.StopListeningForBinding();
        }

        if(previousArrowPos != arrowPos) {
            previousArrowPos = arrowPos;
            tmpActionSet.ListenOptions.OnBindingAdded = (action, binding) => {
                action.ClearBindings();
                action.AddDefaultBinding(binding);
                inputTxt.text = binding.Name;
                if(ColorUtility.TryParseHtmlString("#FF5858FF", out Color temp)) {
                    inputTxt.color = temp;
                }
            };
        }
    }

    void UpdatePunchInput() {
        string actionStr = langRecords.GetLine(169);
        UpdateBtn(punchInputTxt, tmpActionSet.PA_Punch, actionStr);
    }

    void UpdateKickInput() {
        string actionStr = langRecords.GetLine(170);
        UpdateBtn(kickInputTxt, tmpActionSet.PA_Kick, actionStr);
    }

    void UpdateJumpInput() {
        string actionStr = langRecords.GetLine(171);
        UpdateBtn(jumpInputTxt, tmpActionSet.PA_Jump, actionStr);
    }

    void UpdateFuryInput() {
        string actionStr = langRecords.GetLine(172);
        UpdateBtn(furyInputTxt, tmpActionSet.PA_Fury, actionStr);
    }

    void UpdatePickUpInput() {
        string actionStr = langRecords.GetLine(173);

        UpdateBtn(useInputTxt, tmpActionSet.PA_PickUp, actionStr);
    }

    void UpdateStartInput() {
        string actionStr = langRecords.GetLine(179);
        UpdateBtn(enterInputTxt, tmpActionSet.PA_Enter, actionStr);
    }

    void UpdateLeftInput() {
        string actionStr = langRecords.GetLine(180);
        UpdateBtn(leftInputTxt, tmpActionSet.PA_Left, actionStr);
    }

    void UpdateRightInput() {
        string actionStr = langRecords.GetLine(181);
        UpdateBtn(rightInputTxt, tmpActionSet.PA_Right, actionStr);
    }

    void UpdateUpInput() {
        string actionStr = langRecords.GetLine(182);
        UpdateBtn(upInputTxt, tmpActionSet.PA_Up, actionStr);
   }

    void UpdateDownInput() {
        string actionStr = langRecords.GetLine(183);
        UpdateBtn(downInputTxt, tmpActionSet.PA_Down, actionStr);
    }

    void UpdateApplyBtn() { 
        if(currentActionSet.PA_Enter.WasPressed || 
        currentActionSet.PA_Punch.WasPressed || 
        currentActionSet.PA_Kick.WasPressed || 
        currentActionSet.PA_Jump.WasPressed || 
        currentActionSet.PA_PickUp.WasPressed) { 
            globalDataManager.lockKeyPress(0.25f);
            if(AlertUI.activeSelf) {
                AlertUI.SetActive(false);
            } else {
                foreach (Text input in inputTxtKeyboard) {
                    string errorMsg = string.Empty;
                    if(input.text == langRecords.GetLine(174)) {
                        errorMsg = langRecords.GetLine(175);
                        AlertUI.transform.GetChild(1).GetComponent<Text>().text = errorMsg;
                        AlertUI.SetActive(true);
                        return;
                    }
                }

                if(currentActionSet.Name == "keyboardP1") {
                    foreach (Text input in inputTxtKeyboard) {
                        foreach (PlayerAction action in globalDataManager.player2ActionsKeyboard.Actions) {
                            if(input.text == action.Bindings[0].Name) {
                                string errorMsg = langRecords.GetLine(184);
                                AlertUI.transform.GetChild(1).GetComponent<Text>().text = errorMsg;
                                AlertUI.SetActive(true);
                                return;
                            }
                        }
                    }
                } else {
                    foreach (Text input in inputTxtKeyboard) {
                        foreach (PlayerAction action in globalDataManager.player1ActionsKeyboard.Actions) {
                            if(input.text == action.Bindings[0].Name) {
                                string errorMsg = langRecords.GetLine(185);
                                AlertUI.transform.GetChild(1).GetComponent<Text>().text = errorMsg;
                                AlertUI.SetActive(true);
                                return;
                            }
                        }
                    }
                }

        
                List<string> inputList = new List<string>();
                foreach (Text input in inputTxtKeyboard) {
                    inputList.Add(input.text);
                }

                List<string> duplicates = inputList
                    .GroupBy(x => x)
                    .Where(g => g.Count() > 1)
                    .Select(y => y.Key)
                    .ToList();

                if(duplicates.Count != 0) {
                    foreach (string t in duplicates) {
                        Debug.Log(t);
                    }

                    string errorMsg = langRecords.GetLine(176);
                    AlertUI.transform.GetChild(1).GetComponent<Text>().text = errorMsg;
                    AlertUI.SetActive(true);
                    return;
                } else {
                    Debug.Log("no alert");
                    currentActionSet.Load(tmpActionSet.Save());

                    if(currentActionSet.Name == "keyboardP1") {
                        PlayerPrefs.SetString("player1ActionsKeyboard", currentActionSet.Save());
                        globalDataManager.player1ActionsKeyboard.Load(currentActionSet.Save());
                    } else if(currentActionSet.Name == "keyboardP2") {
                        PlayerPrefs.SetString("player2ActionsKeyboard", currentActionSet.Save());
                        globalDataManager.player2ActionsKeyboard.Load(currentActionSet.Save());
                    }

                    PlayerPrefs.Save();

                    foreach (Text input in inputTxtKeyboard) {
                        input.color = Color.white;
                    }
                }
            }
        }
    }

    public void UpdateReturnBtn(bool forceClose = false) { 
        if(currentActionSet.PA_Enter.WasPressed || 
        currentActionSet.PA_Punch.WasPressed || 
        currentActionSet.PA_Kick.WasPressed || 
        currentActionSet.PA_Jump.WasPressed || 
        currentActionSet.PA_PickUp.WasPressed || forceClose) { 
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuBack();
            gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);

            foreach (Text input in inputTxtKeyboard) {
                input.color = Color.white;
            }
        }
    }
}
