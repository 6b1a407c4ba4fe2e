/*
 * Drives a six-entry pause menu from a single action set, currentActionSet, which is assigned from
 * outside. Up and down move a text arrow and an alpha highlight. Confirm either resumes the game
 * or hides this menu and activates a sibling window chosen by its child index under the shared
 * parent. The cursor and arrow reset on each enable. cantClose blocks resuming until one frame
 * after the menu opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuInGame : MonoBehaviour
{

    public GameObject arrowGO;
    public GameObject returnGO;
    public GameObject ctrlSettingsGO;
    public GameObject audioSettingsGO;
    public GameObject videoSettingsGO;
    public GameObject mainMenuGO;
    public GameObject desktopGO;

    private Text arrowTxt;
    private Text returnTxt;
    private Text ctrlSettingsTxt;
    private Text audioSettingsTxt;
    private Text videoSettingsTxt;
    private Text mainMenuTxt;
    private Text desktopTxt;

    /// <summary>
    /// Only this set is read; its Name and Device also decide which control-settings window opens.
    /// </summary>
    public BeatemUpActionSet currentActionSet;

    private SoundManager soundManager;
    private int arrowPos;
    /// <summary>
    /// Holds the top entry's arrow position, which is reset to y 50 on every enable.
    /// </summary>
    private Vector2 defaultArrowPosition;
    /// <summary>
    /// True from enable until the coroutine clears it one frame later, so a confirm press on the
    /// opening frame does not close the menu again.
    /// </summary>
    private bool cantClose;
    private GlobalDataManager globalDataManager;

    private void OnEnable()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        arrowPos = 0;
        arrowTxt = arrowGO.GetComponent<Text>();
        returnTxt = returnGO.GetComponent<Text>();
        audioSettingsTxt = audioSettingsGO.GetComponent<Text>();
        videoSettingsTxt = videoSettingsGO.GetComponent<Text>();
        mainMenuTxt = mainMenuGO.GetComponent<Text>();
        desktopTxt = desktopGO.GetComponent<Text>();
        ctrlSettingsTxt = ctrlSettingsGO.GetComponent<Text>();
        // Resets the arrow to the top entry, matching arrowPos 0, each time the menu reopens.
        arrowTxt.GetComponent<RectTransform>().localPosition = new Vector3(arrowTxt.GetComponent<RectTransform>().localPosition.x, 50f, arrowTxt.GetComponent<RectTransform>().localPosition.z);
        defaultArrowPosition = arrowTxt.GetComponent<RectTransform>().localPosition;
        UpdateColor();
        cantClose = true;
    }

    IEnumerator allowToClose()
    {
        // Waits one frame before allowing ReturnToGame to act.
        yield return null;
        cantClose = false;
    }


    private void Start()
    {   
    }

    // Update is called once per frame
    void Update()
    {
        if (cantClose)
        {
            StartCoroutine(allowToClose());
        }
        // Down, up and confirm are exclusive, so each frame handles at most one action; up/down
        // also require canPressKey.
        if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            arrowPos++;
            // Wraps 5→0 and, below, 0→5 over the six entries.
            if (arrowPos > 5)
            {
                arrowPos = 0;
            }
            UpdateArrowPosition();
            UpdateColor();
        }
        else if (currentActionSet.PA_Up.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            arrowPos--;
            if (arrowPos < 0)
            {
                arrowPos = 5;
            }
            UpdateArrowPosition();
            UpdateColor();
        }
        else if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);
            // Cases 0 to 5 follow the visual order from the top entry to the last.
            switch (arrowPos)
            {
                case 0 :
                    ReturnToGame();
                    break;
                case 1 :
                    OpenControlSettingsWindow();
                    break;
                case 2:
                    OpenAudioSettingsWindow();
                    break;
                case 3 :
                    OpenVideoSettingsWindow();
                    break;
                case 4 :
                    OpenBackToMainMenuWindow();
                    break;
                case 5 :
                    OpenExitWindow();
                    break;
            }              
        }
    }

    private void ReturnToGame()
    {
        // Ignored while cantClose is set; the menu then stays open.
        if (!cantClose)
        {
            soundManager.PlayMenuBack();
            // Ends the pause on the enemies through the camera's linker, clears the static pause
            // flag, hides the parent menu container and makes the fade image fully transparent.
            Camera.main.GetComponent<EnemiesToPlayersLinker>().EndPauseAll();
            EnemiesToPlayersLinker.GamePaused = false;
            transform.parent.gameObject.SetActive(false);
            GameObject.Find("UI_fade/FadeBG").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// The window is chosen by sibling index, so reordering the parent's children changes which
    /// window opens. An action set with an empty Name opens child 1 when its device matches player
    /// 1's or player 2's device, and child 8 otherwise. A named set opens child 2.
    /// </summary>
    private void OpenControlSettingsWindow()
    {
        soundManager.PlayMenuApply();
        gameObject.SetActive(false);
        if (currentActionSet.Name == string.Empty)
        {
            if (currentActionSet.Device == globalDataManager.player1Actions.Device || currentActionSet.Device == globalDataManager.player2Actions.Device)
            {
                transform.parent.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                transform.parent.GetChild(8).gameObject.SetActive(true);
            }
        }
        else
        {
            transform.parent.GetChild(2).gameObject.SetActive(true);
        }
    }

    private void OpenAudioSettingsWindow()
    {
        soundManager.PlayMenuApply();
        gameObject.SetActive(false);
        // Audio settings are child 5, video settings child 6.
        transform.parent.GetChild(5).gameObject.SetActive(true);
    }

    private void OpenVideoSettingsWindow()
    {
        soundManager.PlayMenuApply();
        gameObject.SetActive(false);
        transform.parent.GetChild(6).gameObject.SetActive(true);
    }

    private void OpenBackToMainMenuWindow()
    {
        soundManager.PlayMenuApply();
        gameObject.SetActive(false);
        transform.parent.GetChild(7).gameObject.SetActive(true);
        // The main-menu and quit choices share alert child 7; leaveGame false means return to the
        // main menu, and it is set after the alert is activated.
        transform.parent.GetChild(7).GetComponent<AlertInGameUI>().leaveGame = false;
    }

    private void OpenExitWindow()
    {
        soundManager.PlayMenuApply();
        gameObject.SetActive(false);
        transform.parent.GetChild(7).gameObject.SetActive(true);
        // leaveGame true marks the alert as the quit-to-desktop choice.
        transform.parent.GetChild(7).GetComponent<AlertInGameUI>().leaveGame = true;
    }

    private void UpdateArrowPosition()
    {
        Vector3 arrowPos2 = arrowTxt.GetComponent<RectTransform>().localPosition;
        // Each entry is 18 units below the previous one. Example: arrowPos 3 gives 50 - 54 = -4.
        arrowPos2.y = defaultArrowPosition.y - arrowPos * 18;
        arrowTxt.GetComponent<RectTransform>().localPosition = arrowPos2;
    }

    private void UpdateColor()
    {
        // Every entry is dimmed to alpha 0.57 first, then only the selected one is raised to 1;
        // RGB is kept.
        returnTxt.color = ChangeAlpha(returnTxt.color, 0.57f);
        ctrlSettingsTxt.color = ChangeAlpha(ctrlSettingsTxt.color, 0.57f);
        audioSettingsTxt.color = ChangeAlpha(audioSettingsTxt.color, 0.57f);
        videoSettingsTxt.color = ChangeAlpha(videoSettingsTxt.color, 0.57f);
        mainMenuTxt.color = ChangeAlpha(mainMenuTxt.color, 0.57f);
        desktopTxt.color = ChangeAlpha(desktopTxt.color, 0.57f);
        switch (arrowPos)
        {
            case 0:
                returnTxt.color = ChangeAlpha(returnTxt.color, 1f);
                break;
            case 1:
                ctrlSettingsTxt.color = ChangeAlpha(ctrlSettingsTxt.color, 1f);
                break;
            case 2:
                audioSettingsTxt.color = ChangeAlpha(audioSettingsTxt.color, 1f);
                break;
            case 3:
                videoSettingsTxt.color = ChangeAlpha(videoSettingsTxt.color, 1f);
                break;
            case 4:
                mainMenuTxt.color = ChangeAlpha(mainMenuTxt.color, 1f);
                break;
            case 5:
                desktopTxt.color = ChangeAlpha(desktopTxt.color, 1f);
                break;
        }
    }

    private Color ChangeAlpha(Color color, float alpha)
    {
        // Color is a struct, so the copy is changed and returned and the caller must assign it
        // back.
        Color newColor = color;
        newColor.a = alpha;
        return newColor;
    }

}
