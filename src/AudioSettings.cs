/*
 * Edits music volume, sound-effect volume and mute from an in-game menu, and holds changes until
 * Apply. OnEnable copies the current volume and mute state of the SoundManager's Musique and
 * SoundEffect AudioSources into the bars' x scale, the percent labels and the checkbox images.
 * From then on, those UI values are the pending settings. Update runs the handler for the focused
 * row (0 music, 1 effects, 2 mute, 3 Apply, 4 Back), then handles navigation, then moves the focus
 * frame. Apply copies the pending values to the AudioSources, to GlobalDataManager and to
 * PlayerPrefs. Back only closes the panel; the next OnEnable reads the sources again, so edits
 * that were not applied are dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettings : MonoBehaviour
{
    public GameObject configSettingsGO;
    public GameObject musicVolumGO;
    public GameObject musicVolumePercentGO;
    public GameObject musicVolumeBarGO;
    public GameObject effectVolumeGO;
    public GameObject effectVolumePercentGO;
    public GameObject effectVolumeBarGO;
    public GameObject muteGO;
    public GameObject checkBoxOffGO;
    public GameObject checkBoxOnGO;
    public GameObject applyGO;
    public GameObject backGO;

    /// <summary>
    /// Cached in OnEnable because the volume handlers read and write these components on every
    /// step.
    /// </summary>
    private Text musicPercentText;
    private Text soundEffectPercentText;
    private Image musicBarImage;
    private Image effectBarImage;
    private Image checkBoxOffImage;
    private Image checkBoxOnImage;

    public GameObject cadreInput;
    public GameObject cadreBtn;
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Focused row, 0 to 4; rows 0 to 2 use the input frame and 3 to 4 use the button frame.
    /// </summary>
    int arrowPos;

    AudioSource musicAudioSource;
    AudioSource effectAudioSource;

    private SoundManager soundManager;
    public BeatemUpActionSet currentActionSet;




    // Awake is called when the script instance is being loaded
    void Awake()
    {
    }

    


    void OnEnable()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // Takes the action set from the parent's first child. That child must have a MenuInGame
        // component, or this throws.
        currentActionSet = transform.parent.GetChild(0).GetComponent<MenuInGame>().currentActionSet;

        checkBoxOffImage = checkBoxOffGO.GetComponent<Image>();
        checkBoxOnImage = checkBoxOnGO.GetComponent<Image>();
        musicPercentText = musicVolumePercentGO.GetComponent<Text>();
        soundEffectPercentText = effectVolumePercentGO.GetComponent<Text>();
        musicBarImage = musicVolumeBarGO.GetComponent<Image>();
        effectBarImage = effectVolumeBarGO.GetComponent<Image>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();

        // Finds the sources by hierarchy path, so both children must exist under an object named
        // SoundManager.
        musicAudioSource = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        // Volume maps straight onto bar width. For example, a volume of 0.6 gives an x scale of
        // 0.6 and the label "60%".
        musicBarImage.transform.localScale = new Vector3(musicAudioSource.volume, 1f, 1f);
        musicPercentText.text = (Mathf.RoundToInt (musicAudioSource.volume * 100) ) + "%";

        effectAudioSource = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
        soundEffectPercentText.text = (Mathf.RoundToInt (effectAudioSource.volume * 100) ) + "%";
        effectBarImage.transform.localScale = new Vector3(effectAudioSource.volume, 1f, 1f);


        // The checkbox shows only the music source's mute state; Apply later sets both sources
        // from it.
        if(musicAudioSource.mute)
        {
            checkBoxOffImage.enabled = false;
            checkBoxOnImage.enabled = true;
        }
        else
        {
            checkBoxOffImage.enabled = true;
            checkBoxOnImage.enabled = false;
        }


        //Textes
        configSettingsGO.GetComponent<Text>().text = langRecords.GetLine ( 106 ); // Sound settings
        musicVolumGO.GetComponent<Text>().text = langRecords.GetLine ( 148 ); // Music volume
        effectVolumeGO.GetComponent<Text>().text = langRecords.GetLine ( 149 ); // Sound effect volume
        muteGO.GetComponent<Text>().text = langRecords.GetLine ( 150 ); // Mute sound effect
        applyGO.GetComponent<Text>().text = langRecords.GetLine ( 112 ); // Apply
        backGO.GetComponent<Text>().text = langRecords.GetLine ( 102 ); // Back

        // Starts on the music row. The frame is placed by the UpdateFocus call at the end of the
        // first Update.
        arrowPos=0;

        Debug.Log("enable");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        // The row handler runs before navigation, so a press acts on the row that was focused when
        // the frame began.
        switch(arrowPos)
        {
            case 0: UpdateMusicVolume();
            break;
            case 1: UpdateSoundVolume();
            break;
            case 2: UpdateMuteSound();
            break;
            case 3: UpdateApplyBtn();
            break;
            case 4: UpdateReturnBtn();
            break;
        }

        if(currentActionSet.PA_Down.Value >= 0.4f  && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            // Down order: 0→1→2→3, and Apply (3) wraps to 0. Back (4) becomes 5, and the check
            // below resets it to 0.
            if(arrowPos != 3) 
            {
                arrowPos++;
            }
            else
            {
                arrowPos = 0;
            }
            
            if(arrowPos >= 5)
            {
                arrowPos = 0;
            }
        }
        else
        if(currentActionSet.PA_Up.Value >= 0.4f  && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            // Up order: 2→1→0, and 0 becomes -1, which the check below turns into Apply (3). From
            // Back (4) it goes to the mute row (2).
            if(arrowPos != 4) 
            {
                arrowPos--;
            }
            else
            {
                arrowPos = 2;
            }
            

            if(arrowPos <0)
            {
                arrowPos = 3;
            }
        }
        else
        if(currentActionSet.PA_Left.Value >= 0.4f  || currentActionSet.PA_Right.Value >= 0.4f)
        {
            if(globalDataManager.canPressKey)
            {
                // Left and right only swap between Apply and Back. On rows 0 to 1 the volume
                // handlers use left and right; on row 2 nothing happens.
                if(arrowPos == 3) 
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    arrowPos = 4;
                }
                else if(arrowPos == 4)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    arrowPos = 3;
                    soundManager.PlayMenuSelect();
                }
            }
        }

        UpdateFocus(arrowPos);

    }

    void UpdateFocus(int position)
    {
        // Rows 0 to 2 show the input frame at y 122, 85 or 27. Rows 3 to 4 hide it and show the
        // button frame at x 11.5 (Apply) or 243 (Back).
        if(arrowPos < 3)
        {
            cadreInput.GetComponent<Image>().enabled = true;
            cadreBtn.GetComponent<Image>().enabled = false;
            float posY = 122;
            switch(arrowPos)
            {
                case 0: posY=122;
                break;
                case 1: posY=85;
                break;
                case 2: posY=27;
                break;
            }
            cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, posY,cadreInput.GetComponent<RectTransform>().localPosition.z);
        }
        else
        {
            cadreInput.GetComponent<Image>().enabled = false;
            cadreBtn.GetComponent<Image>().enabled = true;
            float x = 11.5f;
            if(arrowPos == 3)
            {
                x = 11.5f;
            }
            else
            {
                x = 243f;
            }
            cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(x, cadreBtn.GetComponent<RectTransform>().localPosition.y,cadreBtn.GetComponent<RectTransform>().localPosition.z);
        }
    }

    void UpdateMusicVolume()
    {
        Color newCol;
        if(currentActionSet.PA_Left.Value >= 0.4f && globalDataManager.canPressKey)
        {
            // The 0.05 s lock gives a faster repeat than the 0.25 s used elsewhere, so holding a
            // direction sweeps the bar.
            globalDataManager.lockKeyPress(0.05f);
            // Steps down by 0.05, clamped at 0. For example, 0.07 becomes 0.02 ("2%"), and the
            // next press goes to 0 ("0%").
            if(musicBarImage.transform.localScale.x >= 0.05f)
           {
               musicBarImage.transform.localScale = new Vector3(musicBarImage.transform.localScale.x - 0.05f, 1f, 1f);
               
               musicPercentText.text = (Mathf.RoundToInt ( musicBarImage.transform.localScale.x * 100) ) + "%";
           }
           else
           {
               musicPercentText.text = (0) + "%";
               musicBarImage.transform.localScale = new Vector3(0f, 1f, 1f);
           }
           // The red tint marks the value as not yet applied; Apply and Back reset it to white.
           if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol)){
            musicPercentText.color = newCol;}
        }
        else
        if(currentActionSet.PA_Right.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.05f);
            // Steps up by 0.05, clamped at 1. For example, 0.93 becomes 0.98 ("98%"), and the next
            // press snaps to 1 ("100%").
            if(musicBarImage.transform.localScale.x <= 0.95f)
           {
               musicBarImage.transform.localScale = new Vector3(musicBarImage.transform.localScale.x + 0.05f, 1f, 1f);
               
               musicPercentText.text = (Mathf.RoundToInt ( musicBarImage.transform.localScale.x * 100) ) + "%";
           }
           else
           {
               musicPercentText.text =  "100%";
               musicBarImage.transform.localScale = new Vector3(1f, 1f, 1f);
           }

           if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol)){
            musicPercentText.color = newCol;}
        }
    }

    void UpdateSoundVolume()
    {
        Color newCol;
        if(currentActionSet.PA_Left.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.05f);
            // Same step and clamp rules as the music bar, applied to the effect bar.
            if(effectBarImage.transform.localScale.x >= 0.05f)
           {
               effectBarImage.transform.localScale = new Vector3(effectBarImage.transform.localScale.x - 0.05f, 1f, 1f);
               
               soundEffectPercentText.text = (Mathf.RoundToInt ( effectBarImage.transform.localScale.x * 100) ) + "%";
           }
           else
           {
               soundEffectPercentText.text = (0) + "%";
               effectBarImage.transform.localScale = new Vector3(0f, 1f, 1f);
           }

           if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol)){
            soundEffectPercentText.color = newCol;}
        }
        else
        if(currentActionSet.PA_Right.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.05f);
            // Same as the music bar: below or at 0.95 it adds 0.05, above that it sets exactly 1.
            if(effectBarImage.transform.localScale.x <= 0.95f)
           {
               effectBarImage.transform.localScale = new Vector3(effectBarImage.transform.localScale.x + 0.05f, 1f, 1f);
               
               soundEffectPercentText.text = (Mathf.RoundToInt ( effectBarImage.transform.localScale.x * 100) ) + "%";
           }
           else
           {
               soundEffectPercentText.text =  "100%";
               effectBarImage.transform.localScale = new Vector3(1f, 1f, 1f);
           }

           if (ColorUtility.TryParseHtmlString("#FF5858FF", out newCol)){
            soundEffectPercentText.color = newCol;}
        }
    }

    void UpdateMuteSound()
    {
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);
            // Toggles the two images in opposite directions, so exactly one stays visible. Only
            // checkBoxOnImage is read at Apply.
            checkBoxOnImage.enabled = !checkBoxOnImage.enabled;
            checkBoxOffImage.enabled = !checkBoxOffImage.enabled;
        }
    }

    void UpdateApplyBtn()
    {

        //UpdateApplyBtn
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            //sound
            soundManager.PlayMenuApply();
            // One checkbox state mutes or unmutes both sources together.
            effectAudioSource.mute = checkBoxOnImage.enabled;
            musicAudioSource.mute = checkBoxOnImage.enabled;

            // Stored as 1 for muted and 0 for not muted. Reading it from the music source matches
            // the effect source, since both were just set to the same value.
            PlayerPrefs.SetInt ( "SoundMuted", musicAudioSource.mute ? 1 : 0 );

            // The pending bar widths, already clamped to 0 to 1, become the sources' volumes.
            effectAudioSource.volume = effectBarImage.transform.localScale.x;
            Debug.Log(effectAudioSource.volume);
            musicAudioSource.volume = musicBarImage.transform.localScale.x;
            

            // The assignment inside the call updates GlobalDataManager and also gives the value
            // that is written to PlayerPrefs.
            PlayerPrefs.SetFloat("MusicVolume", globalDataManager.MusicVolume = musicAudioSource.volume);
            PlayerPrefs.SetFloat("SoundEffectVolume", globalDataManager.SoundEffectVolume = effectAudioSource.volume);
            
            // Writes the preferences to disk at once, not waiting for the application to exit.
            PlayerPrefs.Save();

            

            // Apply keeps the panel open; only the pending-change tint is cleared.
            soundEffectPercentText.color = Color.white;
            musicPercentText.color = Color.white;
        }
    }

    void UpdateReturnBtn()
    {
        //UpdateReturnBtn
        if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed || currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed || currentActionSet.PA_PickUp.WasPressed)
        {
            globalDataManager.lockKeyPress(0.25f);

            soundManager.PlayMenuBack();

            // Closing does not restore the bars. Because OnEnable reads the AudioSources again,
            // edits that were not applied are dropped on the next opening.
            gameObject.SetActive(false);

            transform.parent.GetChild(0).gameObject.SetActive(true);

            soundEffectPercentText.color = Color.white;
            musicPercentText.color = Color.white;
        }
    }
}
