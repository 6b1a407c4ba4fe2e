/*
 * Asks for confirmation on the home screen before a new game is started in place of the current
 * save data. OnEnable builds the warning from the current save's player count and puts the cursor
 * on No. Each frame, Update toggles the cursor on left or right, moves the focus frame, then
 * checks for a confirm press on the focused choice. Input comes from GlobalDataManager's player-1
 * helpers, not from an action set. Yes hands over to the main camera's CameraHome; No shows the
 * parent's first child again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlerteEraseGame : MonoBehaviour
{

    public GameObject txtGO;
    public GameObject yesGO;
    public GameObject noGO;
    public GameObject cadreBtn;
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Cursor index: 0 means No is focused, 1 means Yes is focused; it is reset to 0 on each
    /// enable.
    /// </summary>
    int arrowPos;

    private SoundManager soundManager;

    void OnEnable()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        string nb_players = (globalDataManager.currentSaveData.Nb_players == 1) ? langRecords.GetLine(151) : langRecords.GetLine(152); //1 player || 2 players

        // The message is built in three parts: a leading line, the player-count text, then a
        // trailing line.
        txtGO.GetComponent<Text>().text = langRecords.GetLine ( 153 ) + nb_players + langRecords.GetLine ( 154 ); // title 1 or 2 players \nData
        yesGO.GetComponent<Text>().text = langRecords.GetLine ( 155 ); // Yes
        noGO.GetComponent<Text>().text = langRecords.GetLine ( 156 ); // No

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
        // Left and right both toggle between the two choices, and each toggle sets a 0.25 s key
        // lock.
        if(globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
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

    /// <summary>
    /// The parameter is not read; the frame's x position follows the arrowPos field.
    /// </summary>
    void UpdateFocus(int position)
    {
        // 65 sits under No, 272 under Yes.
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
        if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            // Deactivating stops this component's later Update calls, but the rest of this method
            // still runs, so the sound and PlayNewGame below still happen.
            gameObject.SetActive(false);

            //sound
            soundManager.PlayMenuApply();
            // The main camera must carry a CameraHome component, otherwise this throws a
            // NullReferenceException.
            Camera.main.GetComponent<CameraHome>().PlayNewGame();
        }
    }

    void UpdateNo()
    {
        //UpdateReturnBtn
        if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);

            soundManager.PlayMenuBack();
            // Hides this alert before showing the parent's first child again, which hands input
            // back to that menu.
            gameObject.SetActive(false);

            transform.parent.GetChild(0).gameObject.SetActive(true);
        }
    }
}
