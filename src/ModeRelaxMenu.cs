/*
 * Drives the relax-mode chapter picker, where the player steps through chapters 1 to 9 and sees
 * each one's screenshot, title and lock state. From there the player either opens the next panel
 * for an unlocked chapter or returns to the home scene. OnEnable looks up the shared
 * GlobalDataManager, LangRecords and SoundManager, restores the last chosen chapter and draws it
 * through UpdateChapter. Each frame, Update binds a controller if needed, moves the two-item
 * cursor, then passes input to the Play or Return handler. The chosen chapter is written back to
 * GlobalDataManager.modeRelaxCurrentChapter on every change, so reopening the panel lands on it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ModeRelaxMenu : MonoBehaviour {

    public GameObject leftArrowGO;
    public GameObject rightArrowGO;
    public GameObject chapterIMG_GO;
    public GameObject chapterTitleGO;
    public GameObject cadenasGO;

    public GameObject playGO;
    public GameObject backGO;

    public AudioClip homeMusic;

    [HideInInspector]
    public AudioSource musiqueAudioSource;

    private Image chapterIMG;
    private Image cadenasIMG;
    private Text chapterTitleTxt;
    private Text playTxt;
    private Text backTxt;

    /// <summary>
    /// Cursor over the two buttons: 0 is Play, 1 is Return.
    /// </summary>
    private int arrowPos;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    private SoundManager soundManager;

    private Color colorOn;

    private int currentChapter;
    /// <summary>
    /// Set by UpdateChapter from PlayerPrefs. It gates starting a chapter and picks Play's colour:
    /// colorOn when unlocked, grey when locked.
    /// </summary>
    private bool currentChapterUnlocked;

    private void OnEnable()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        musiqueAudioSource = soundManager.transform.GetChild(0).GetComponent<AudioSource>();
        // The clip is swapped and restarted only when a different clip is loaded, so enabling this
        // panel again while the home music runs leaves it playing on.
        if (musiqueAudioSource.clip != homeMusic)
        {
            musiqueAudioSource.clip = homeMusic;
            musiqueAudioSource.Play();
        }


        ColorUtility.TryParseHtmlString("#A70638FF", out colorOn);

        chapterIMG = chapterIMG_GO.GetComponent<Image>();
        cadenasIMG = cadenasGO.GetComponent<Image>();

        chapterTitleTxt = chapterTitleGO.GetComponent<Text>();

        playTxt = playGO.GetComponent<Text>();
        backTxt = backGO.GetComponent<Text>();

        // A stored chapter of 0 or less is raised to 1. The upper limit of 9 is kept by the
        // right-arrow check in UpdatePlayBtn, not here.
        currentChapter = Mathf.Max(globalDataManager.modeRelaxCurrentChapter, 1);
        arrowPos = 0;
        UpdateChapter();

        //Translations
        StartCoroutine(TranslateTitle());
    }

    /// <summary>
    /// Writes the title again one frame after enabling, so the text shown is what LangRecords
    /// returns on the next frame, replacing the text UpdateChapter wrote during OnEnable.
    /// </summary>
    IEnumerator TranslateTitle()
    {
        yield return null;
        chapterTitleTxt.text = langRecords.GetLine(94) + " " + currentChapter;
    }

    // Update is called once per frame
    void Update () {
        // A NullReferenceException thrown anywhere in this frame's handling is logged, and the
        // rest of that frame's handling is skipped.
        try
        {
            // Binds the first connected InControl device to player 1 when none is assigned yet.
            if (globalDataManager.player1Actions.Device == null && InControl.InputManager.Devices.Count > 0)
            {
                globalDataManager.player1Actions.Device = InControl.InputManager.Devices[0];
            }

            UpdateArrowPos();

            switch (arrowPos)
            {
                case 0:
                    UpdatePlayBtn();
                    break;
                case 1:
                    UpdateReturnBtn();
                    break;
            }
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log(e.Message);
        }
    }

    void UpdateArrowPos()
    {
        // Up and Down both toggle between the two buttons, since there are only two.
        if (globalDataManager.player1KeyDownIsPressed() || globalDataManager.player1KeyUpIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos == 0)
            {
                arrowPos = 1;
                playTxt.color = Color.white;
                backTxt.color = colorOn;
            }
            else
            {
                arrowPos = 0;
                // Returning to Play restores its colour by lock state, matching what UpdateChapter
                // sets.
                if(currentChapterUnlocked)
                {
                    playTxt.color = colorOn;
                }
                else
                {
                    playTxt.color = Color.grey;
                }
                backTxt.color = Color.white;
            }
        }
    }

    void UpdatePlayBtn()
    {
        // change de chapitre à gauche
        if (globalDataManager.player1KeyLeftIsPressed() && currentChapter > 1)
        {
            globalDataManager.lockKeyPress(0.25f);
            currentChapter--;
            globalDataManager.modeRelaxCurrentChapter = currentChapter;
            UpdateChapter();
            soundManager.PlayMenuSelect();
        }
        // change de chapitre à droite
        else if (globalDataManager.player1KeyRightIsPressed() && currentChapter < 9)
        {
            globalDataManager.lockKeyPress(0.25f);
            currentChapter++;
            globalDataManager.modeRelaxCurrentChapter = currentChapter;
            UpdateChapter();
            soundManager.PlayMenuSelect();
        }
        // start chapter
        else if (currentChapterUnlocked)
        {
            if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
            {
                globalDataManager.lockKeyPress(0.25f);
                globalDataManager.modeRelaxCurrentChapter = currentChapter;
                // Hands over to the parent's second child panel, after disabling this one.
                gameObject.SetActive(false);
                transform.parent.GetChild(1).gameObject.SetActive(true);
                soundManager.PlayMenuApply();
            }
        }
    }

    void UpdateChapter()
    {
        // Chapter 1 is written as unlocked in PlayerPrefs the first time it is shown, so it never
        // displays as locked. The arrows are hidden at the limits 1 and 9.
        if (currentChapter == 1)
        {
            leftArrowGO.SetActive(false);
            if (!PlayerPrefs.HasKey("Chapter1_Unlocked"))
            {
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

        //Unlocked ?
        currentChapterUnlocked = PlayerPrefs.HasKey("Chapter" + currentChapter + "_Unlocked") && PlayerPrefs.GetInt("Chapter" + currentChapter + "_Unlocked") == 1;
        // A chapter counts as unlocked only when its key exists and holds exactly 1. Any other
        // stored value shows the padlock and a grey Play.
        if (currentChapterUnlocked) //Chapitre débloqué, on masque le cadenas
        {
            cadenasIMG.enabled = false;
            playTxt.color = colorOn;
        }
        else //Chapitre bloqué, on affiche le cadenas
        {
            cadenasIMG.enabled = true;
            playTxt.color = Color.grey;
        }

        //Title
        chapterTitleTxt.text = langRecords.GetLine(94) + " " + currentChapter;

        //Image
        chapterIMG.sprite = Resources.Load<Sprite>("ChapterScreens/chapter" + currentChapter + "screen");
    }

    void UpdateReturnBtn()
    {
        // Any of the five confirm keys leaves for the home scene.
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            SceneManager.LoadScene("home");
            soundManager.PlayMenuBack();
        }
    }
}
