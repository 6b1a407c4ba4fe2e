/*
 * Shows an in-game yes/no confirmation, either to quit the application or to go back to the home
 * scene. OnEnable takes its input action set from the parent's first child, which holds
 * MenuInGame, fills in the localized labels and puts the cursor on No. Each frame, Update first
 * moves the cursor on left or right, then moves the focus frame, then checks for a confirm press
 * on the focused choice. Key repeat is limited through GlobalDataManager's canPressKey flag and
 * lockKeyPress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AlertInGameUI : MonoBehaviour
{

    public GameObject titleGO;

    public GameObject txtGO;
    public GameObject yesGO;
    public GameObject noGO;
    public GameObject cadreBtn;
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Cursor index: 0 means No is focused, 1 means Yes is focused.
    /// </summary>
    int arrowPos;

    [HideInInspector]
    public bool leaveGame=false;

    private SoundManager soundManager;

    public BeatemUpActionSet currentActionSet;

    void OnEnable()
    {
        // Reads the action set from sibling index 0. If that child has no MenuInGame component,
        // this throws before any label is set.
        currentActionSet = transform.parent.GetChild(0).GetComponent<MenuInGame>().currentActionSet;

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        titleGO.GetComponent<Text>().text = langRecords.GetLine ( 157 );
        txtGO.GetComponent<Text>().text =  langRecords.GetLine ( 158 );
        yesGO.GetComponent<Text>().text = langRecords.GetLine ( 155 ); // Yes
        noGO.GetComponent<Text>().text = langRecords.GetLine ( 156 ); // No
        
        // Each opening starts on No, so a confirm press made straight away dismisses the alert and
        // does not leave the game.
        arrowPos=0;
        UpdateFocus(arrowPos);

        Debug.Log("enable");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        // The cursor moves before the confirm check, so a confirm in the same frame acts on the
        // newly focused choice.
        UpdateArrowPos();

        UpdateFocus(arrowPos);

        switch(arrowPos)
        {
            case 0: UpdateNo();
            break;
            case 1: UpdateYes();
            break;
        }

    }


    void UpdateArrowPos()
    {
        // The 0.4 threshold is a dead zone for analog input. With only two choices, left and right
        // both just toggle the cursor.
        if(currentActionSet.PA_Left.Value >= 0.4f  || currentActionSet.PA_Right.Value >= 0.4f)
        {
            if(globalDataManager.canPressKey)
            {
                // The 0.25 s lock stops a held direction from toggling the cursor every frame.
                globalDataManager.lockKeyPress(0.25f);
                if(arrowPos == 0)
                {
                    soundManager.PlayMenuSelect();
                    arrowPos = 1;
                }
                else if(arrowPos == 1)
                {
                    soundManager.PlayMenuSelect();
                    arrowPos = 0;
                }
            }
        }
    }

    void UpdateFocus(int position)
    {
        // The frame's x position is 65 under No and 272 under Yes. Only x changes; y and z are
        // kept.
        float posX = 65f;
        if(arrowPos == 0)
        {
            posX = 65f;
        }
        else
        {
            posX = 272f;
        }
        cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(posX, cadreBtn.GetComponent<RectTransform>().localPosition.y,cadreBtn.GetComponent<RectTransform>().localPosition.z);
    }

    void UpdateYes()
    {
        //UpdateApplyBtn
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            //sound
            soundManager.PlayMenuApply();

            globalDataManager.SaveUserData(); //avoid delete last save progression

            // Yes saves first in both outcomes; leaveGame alone then decides between quitting and
            // loading the home scene.
            if(leaveGame)
            {
                Application.Quit();
            }else{
                // Clears the loaded save before the home scene loads, so the home scene starts
                // without one.
                globalDataManager.currentSaveData=null;
                SceneManager.LoadScene("home");
            }


        }
    }

    void UpdateNo()
    {
        //UpdateReturnBtn
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            soundManager.PlayMenuBack();

            // Hides this alert and shows the parent's first child again, which returns control to
            // that menu.
            gameObject.SetActive(false);

            transform.parent.GetChild(0).gameObject.SetActive(true);
        }
    }
}
