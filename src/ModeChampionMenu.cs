/*
 * Lets player 1 choose a champion-mode chapter from 1 to 9 and a difficulty. Up/down moves over
 * three difficulty entries and a back entry; left/right on a difficulty entry changes chapter.
 * Confirming an unlocked chapter stores chapter and difficulty in GlobalDataManager and activates
 * sibling child 1. Unlock state comes from PlayerPrefs keys built from the chapter number. Input
 * goes through GlobalDataManager's player 1 helpers, and a NullReferenceException during Update is
 * logged rather than rethrown.
 */
using InControl;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModeChampionMenu : MonoBehaviour
{
    public AudioClip homeMusic;
    [HideInInspector]
    public AudioSource musiqueAudioSource;
    public GameObject leftArrowGO;
    public GameObject rightArrowGO;
    public GameObject chapterIMG_GO;
    public GameObject chapterTitleGO;
    public GameObject cadenasGO;
    public GameObject hardModeGO;
    public GameObject xtremModeGO;
    public GameObject championModeGO;
    public GameObject backGO;
    
    private Image chapterIMG;
    private Image cadenasIMG;
    private Text chapterTitleTxt;
    private Text hardModeTxt;
    private Text xtremModeTxt;
    private Text championModeTxt;
    private Text backTxt;
    /// <summary>
    /// Value 3 is the back entry.
    /// </summary>
    private int arrowPos; // 0 hardMode, 1 xtremMode, 2 championMode
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    private SoundManager soundManager;
    private Color colorOn;
    /// <summary>
    /// Kept between 1 and 9; every change is written back to modeChampionCurrentChapter so
    /// reopening the menu restores it.
    /// </summary>
    private int currentChapter;
    /// <summary>
    /// Cached by UpdateChapter; it drives the padlock image, the highlight colour and whether
    /// confirm starts a chapter.
    /// </summary>
    private bool currentChapterUnlocked;

    private void OnEnable()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        musiqueAudioSource = soundManager.transform.GetChild(0).GetComponent<AudioSource>();
        // Restarts playback only when another clip was loaded, so returning here while the home
        // music plays does not restart it.
        if (musiqueAudioSource.clip != homeMusic)
        {
            musiqueAudioSource.clip = homeMusic;
            musiqueAudioSource.Play();
        }       
        ColorUtility.TryParseHtmlString("#A70836FF", out colorOn);
        chapterIMG = chapterIMG_GO.GetComponent<Image>();
        cadenasIMG = cadenasGO.GetComponent<Image>();
        chapterTitleTxt = chapterTitleGO.GetComponent<Text>();
        hardModeTxt = hardModeGO.GetComponent<Text>();
        xtremModeTxt = xtremModeGO.GetComponent<Text>();
        championModeTxt = championModeGO.GetComponent<Text>();
        backTxt = backGO.GetComponent<Text>();
        // Mathf.Max lifts a stored value of 0 to chapter 1.
        currentChapter = Mathf.Max(globalDataManager.modeChampionCurrentChapter, 1);
        arrowPos = 0;
        UpdateChapter();
        StartCoroutine(TranslateTitle());
    }

    private IEnumerator TranslateTitle()
    {
        // Waits one frame, then writes the chapter title again, overwriting the text UpdateChapter
        // set during enable.
        yield return null;
        chapterTitleTxt.text = langRecords.GetLine(94) + " " + currentChapter;
    }

    void Update()
    {
        try
        {
            // Binds the first connected device to player 1 when none is assigned yet.
            if (globalDataManager.player1Actions.Device == null && InputManager.Devices.Count > 0)
            {
                globalDataManager.player1Actions.Device = InputManager.Devices[0];
            }
            UpdateArrowPos();
            // All three difficulty entries share one handler; only the back entry differs.
            switch (arrowPos)
            {
                case 0:
                    UpdatePlayBtn();
                    break;
                case 1:
                    UpdatePlayBtn();
                    break;
                case 2:
                    UpdatePlayBtn();
                    break;
                case 3:
                    UpdateReturnBtn();
                    break;
            }
        }
        catch(System.NullReferenceException e)
        {
            // Only the message is logged, and the rest of that frame's input handling is skipped.
            Debug.Log(e.Message);
        }
    }

    private void UpdateArrowPos()
    {
        if (globalDataManager.player1KeyDownIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            arrowPos++;
            // Wraps 3→0 and, below, 0→3 over the four entries.
            if (arrowPos > 3)
            {
                arrowPos = 0;
            }
            UpdateFocus();
        }
        else if (globalDataManager.player1KeyUpIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            arrowPos--;
            if (arrowPos < 0)
            {
                arrowPos = 3;
            }
            UpdateFocus();
        }
    }

    private void UpdateFocus()
    {
        switch (arrowPos)
        {
            case 0:
                // A selected difficulty shows colorOn when the chapter is unlocked and grey when
                // it is locked; unselected entries are white.
                hardModeTxt.color = currentChapterUnlocked ? colorOn : Color.grey;
                xtremModeTxt.color = Color.white;
                championModeTxt.color = Color.white;
                backTxt.color = Color.white;
                break;
            case 1:
                hardModeTxt.color = Color.white;
                xtremModeTxt.color = currentChapterUnlocked ? colorOn : Color.grey;
                championModeTxt.color = Color.white;
                backTxt.color = Color.white;
                break;
            case 2:
                hardModeTxt.color = Color.white;
                xtremModeTxt.color = Color.white;
                championModeTxt.color = currentChapterUnlocked ? colorOn : Color.grey;
                backTxt.color = Color.white;
                break;
            case 3:
                hardModeTxt.color = Color.white;
                xtremModeTxt.color = Color.white;
                championModeTxt.color = Color.white;
                // The back entry is highlighted regardless of lock state.
                backTxt.color = colorOn;
                break;
        }
    }

    private void UpdatePlayBtn()
    {
        // Left and right work only from a difficulty entry, and stop at chapters 1 and 9.
        if ((globalDataManager.player1KeyLeftIsPressed()) && (currentChapter > 1))
        {
            globalDataManager.lockKeyPress(0.25f);
            currentChapter--;
            globalDataManager.modeChampionCurrentChapter = currentChapter;
            UpdateChapter();
            soundManager.PlayMenuSelect();
        }
        else if (globalDataManager.player1KeyRightIsPressed() && (currentChapter < 9))
        {
            globalDataManager.lockKeyPress(0.25f);
            currentChapter++;
            globalDataManager.modeChampionCurrentChapter = currentChapter;
            UpdateChapter();
            soundManager.PlayMenuSelect();
        }
        else if (currentChapterUnlocked)
        {
            if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
            {
                globalDataManager.lockKeyPress(0.25f);
                gameObject.SetActive(false);
                globalDataManager.modeChampionCurrentChapter = currentChapter;
                // The 0–2 cursor value is stored as the difficulty.
                globalDataManager.modeChampionCurrentDifficulty = arrowPos;
                // Hides this menu and shows the parent's child 1; the stored chapter and
                // difficulty are what that next step receives.
                transform.parent.GetChild(1).gameObject.SetActive(true);
                soundManager.PlayMenuApply();
            }
        }
    }

    private void UpdateChapter()
    {
        if(currentChapter == 1)
        {
            // The left arrow is hidden at chapter 1 and the right arrow at chapter 9, matching the
            // limits in UpdatePlayBtn.
            leftArrowGO.SetActive(false);
            // On forçe le premiere chapitre a etre debloqué
            if (!PlayerPrefs.HasKey("Chapter1_Unlocked"))
            {
                // Written only when the key is absent, so an existing value is never overwritten.
                PlayerPrefs.SetInt("Chapter1_Unlocked", 1);
                PlayerPrefs.Save();
            }            
        }
        else
        {
            leftArrowGO.SetActive(true);
        }
        if(currentChapter == 9)
        {
            rightArrowGO.SetActive(false);
        }
        else
        {
            rightArrowGO.SetActive(true);
        }
        // Unlock is read from the key of the following number. Example: currentChapter 3 needs
        // "Chapter4_Unlocked" to exist with value 1.
        int chapterToDownload = currentChapter + 1;

        currentChapterUnlocked = PlayerPrefs.HasKey("Chapter" + chapterToDownload + "_Unlocked") && (PlayerPrefs.GetInt("Chapter" + chapterToDownload + "_Unlocked") == 1);
        if (currentChapterUnlocked)
        {
            cadenasIMG.enabled = false;
        }
        else
        {
            cadenasIMG.enabled = true;
        }
        
        // Recolours the entries so the highlight reflects the new lock state.
        UpdateFocus();
        chapterTitleTxt.text = langRecords.GetLine(94) + " " + currentChapter;
        // Example: chapter 3 loads "ChapterScreens/chapter3screen" from Resources.
        chapterIMG.sprite = Resources.Load<Sprite>("ChapterScreens/chapter" + currentChapter + "screen");
    }

    private void UpdateReturnBtn()
    {
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            // Leaves for the "home" scene; the menu-back sound is requested in the same frame.
            SceneManager.LoadScene("home");
            soundManager.PlayMenuBack();
        }
    }

}
