/*
 * Drives a video and language options panel whose input comes from the player1Key methods of the
 * GlobalDataManager component found by name. OnEnable copies the stored width, height and
 * language, plus the live full-screen state, into the panel's fields and fills the labels from
 * LangRecords. Each frame, Update runs the handler of the selected row, then moves the cursor, and
 * UpdateFocus places the highlight frame. Apply writes the pending values to GlobalDataManager and
 * PlayerPrefs, resizes the screen, and reloads the scene named "home" if the language changed.
 * Back hides the panel and shows the parent's first child.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using UnityEngine.SceneManagement;

public class VideoSettingsHome : MonoBehaviour
{

    public GameObject configSettingsGO;
    public GameObject languageGO;
    public GameObject resolutionGO;

    public GameObject languageInputGO;
    public GameObject resolutionInputGO;
    public GameObject windowedGO;

    public GameObject checkBoxOffGO;
    public GameObject checkBoxOnGO;

    public GameObject applyGO;
    public GameObject backGO;
    
    private Text resolutionInputText;
    private Text languageInputText;

    private Image checkBoxOffImage;
    private Image checkBoxOnImage;

    /// <summary>
    /// Frame for the input rows 0 to 2, with cadreBtn for the apply and back rows. UpdateFocus
    /// enables exactly one of them.
    /// </summary>
    public GameObject cadreInput;
    public GameObject cadreBtn;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Selected row: 0 language, 1 resolution, 2 windowed, 3 apply, 4 back.
    /// </summary>
    private int arrowPos;
    /// <summary>
    /// Index into the size lists. It is -1 after OnEnable until UpdateResolution locates the
    /// pending size.
    /// </summary>
    private int indexResolution;
    /// <summary>
    /// Pending size, shown on the resolution label and committed only by UpdateApplyBtn.
    /// </summary>
    private int screenWidth;
    private int screenHeight;

    /// <summary>
    /// The language row's label text must equal one of these strings, because the cycling and apply
    /// code match the exact literals.
    /// </summary>
    private string[] languages;

    private SoundManager soundManager;

    /// <summary>
    /// Parallel lists where index k of each holds the width and height of one distinct size.
    /// </summary>
    private List<int> screenWidthList;
    private List<int> screenHeightList;

    void Awake() {
        Debug.Log("test");
        languages = new string[] { "< FRENCH >", "< ENGLISH >", "< TURKISH >" , "< GERMAN >" };
    }

    /// <summary>
    /// Runs on every activation, so leaving without applying discards the pending edits, and the
    /// next opening starts from GlobalDataManager again.
    /// </summary>
    void OnEnable() {

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        indexResolution = -1;

        checkBoxOffImage = checkBoxOffGO.GetComponent<Image>();
        checkBoxOnImage = checkBoxOnGO.GetComponent<Image>();

        languageInputText = languageInputGO.GetComponent<Text>();

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        langRecords = globalDataManager.GetComponent<LangRecords>();
        screenWidth = globalDataManager.ScreenWidth;
        screenHeight = globalDataManager.ScreenHeight;

        resolutionInputText = resolutionInputGO.GetComponent<Text>();

        resolutionInputText.text = "< "+screenWidth+"x"+screenHeight+" >";

        // The on image marks windowed mode, so it shows when Screen.fullScreen is false.
        if (!Screen.fullScreen) {
            checkBoxOffImage.enabled = false;
            checkBoxOnImage.enabled = true;
        } else {
            checkBoxOffImage.enabled = true;
            checkBoxOnImage.enabled = false;
        }

        configSettingsGO.GetComponent<Text>().text = langRecords.GetLine(111);
        applyGO.GetComponent<Text>().text = langRecords.GetLine(112);
        backGO.GetComponent<Text>().text = langRecords.GetLine(102);
        languageGO.GetComponent<Text>().text = langRecords.GetLine(113);
        resolutionGO.GetComponent<Text>().text = langRecords.GetLine(114);
        windowedGO.GetComponent<Text>().text = langRecords.GetLine(115);

        // Languages outside French, Turkish and German show as English through the default case.
        switch (globalDataManager.langue)
        {
            case SystemLanguage.French: languageInputText.text = languages[0]; break;
            default: languageInputText.text = languages[1]; break;
            case SystemLanguage.Turkish: languageInputText.text = languages[2]; break;
            case SystemLanguage.German: languageInputText.text = languages[3]; break;
        }

        arrowPos = 0;
        Debug.Log("enable");
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        

        // The selected row's handler sees this frame's input before the cursor moves.
        switch (arrowPos)
        {
            case 0: UpdateLanguage(); break;
            case 1: UpdateResolution(); break;
            case 2: UpdateWindowed(); break;
            case 3: UpdateApplyBtn(); break;
            case 4: UpdateReturnBtn(); break;
        }

        // Down steps 0 to 3, then 3 back to 0. From 4, the result 5 is wrapped to 0.
        if (globalDataManager.player1KeyDownIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (arrowPos != 3){
                arrowPos++;
            } else {
                arrowPos = 0;
            }

            if(arrowPos >= 5){
                arrowPos = 0;
            }
        }
        else if (globalDataManager.player1KeyUpIsPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            // Up from 0 gives -1, which wraps to 3, and up from the back row (4) lands on the
            // windowed row (2).
            if (arrowPos != 4)
            {
                arrowPos--;
            }
            else
            {
                arrowPos = 2;
            }

            if (arrowPos < 0)
            {
                arrowPos = 3;
            }
        }
        else if (globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
            // Left and right move only between the apply and back rows; rows 0 to 2 handle these
            // directions in their own handlers.
            if (arrowPos == 3) {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 4;
            } else if (arrowPos == 4) {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos = 3;
            }
        }

		UpdateFocus(arrowPos);
	}

	/// <summary>
	/// Rows 0 to 2 move the input frame to y 122, 85 or 27. Rows 3 and 4 move the button frame to x
	/// 11.5 or 243, and only the other coordinates are kept.
	/// </summary>
	void UpdateFocus(int position){

		if(arrowPos < 3){
			cadreInput.GetComponent<Image>().enabled = true;
			cadreBtn.GetComponent<Image>().enabled = false;

			float posCadre = 122;

			switch(arrowPos){
				case 0: posCadre = 122; break;
			    case 1: posCadre = 85; break;
			    case 2: posCadre = 27; break;
			}

			cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x,posCadre,cadreInput.GetComponent<RectTransform>().localPosition.z);
		} else {
			cadreInput.GetComponent<Image>().enabled = false;
			cadreBtn.GetComponent<Image>().enabled = true;

			float btnCadre = 11.5f;

            if (arrowPos == 3){
            	btnCadre = 11.5f;
            } else {
            	btnCadre = 243f;
            }

			cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(btnCadre,cadreBtn.GetComponent<RectTransform>().localPosition.y,cadreBtn.GetComponent<RectTransform>().localPosition.z);
		}

	}

	/* update function for input languages */
	void UpdateLanguage()
	{
		// Confirm or right cycles French, English, Turkish, German and back to French, while left
		// cycles the reverse way. Text matching none of the four literals is left unchanged.
		if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyRightIsPressed())
		{
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                if (languageInputText.text == "< FRENCH >")
                {
                    languageInputText.text = "< ENGLISH >";
                }
                else if (languageInputText.text == "< ENGLISH >")
                {
                    languageInputText.text = "< TURKISH >";
                }
                else if (languageInputText.text == "< TURKISH >")
                {
                    languageInputText.text = "< GERMAN >";
                }
                else if (languageInputText.text == "< GERMAN >")
                {
                    languageInputText.text = "< FRENCH >";
                }
		}
		else if(globalDataManager.player1KeyLeftIsPressed())
		{
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (languageInputText.text == "< FRENCH >")
            {
                languageInputText.text = "< GERMAN >";
            }
            else if (languageInputText.text == "< GERMAN >")
            {
                languageInputText.text = "< TURKISH >";
            }
            else if (languageInputText.text == "< TURKISH >")
            {
                languageInputText.text = "< ENGLISH >";
            }
            else if (languageInputText.text == "< ENGLISH >")
            {
                languageInputText.text = "< FRENCH >";
            }
		}
        
	}

	/* update function for input resolutions */
	void UpdateResolution()
    {
        // An empty resolution list would leave nothing to index, so the row ignores input.
        if (Screen.resolutions.Length == 0) return;
        if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed())
        {
			        globalDataManager.lockKeyPress(0.25f);
            int i = 0;
            screenWidthList = new List<int>();
            screenHeightList = new List<int>();
            // Example: modes 800x600, 1024x768 and 1024x768 give two entries, [800, 1024] and
            // [600, 768]. A pending 1024x768 sets indexResolution to 1, and a right press then
            // wraps it to 0.
            for (; i < Screen.resolutions.Length; i++)
            {

                // An entry is skipped only when the same width and height pair was already seen.
                if (!screenWidthList.Where((w, j) => w == Screen.resolutions[i].width && screenHeightList[j] == Screen.resolutions[i].height).Any())
                {
                    screenWidthList.Add(Screen.resolutions[i].width);
                    screenHeightList.Add(Screen.resolutions[i].height);

                    if (Screen.resolutions[i].width == screenWidth && Screen.resolutions[i].height == screenHeight)
                    {
                        indexResolution = screenWidthList.Count - 1;
                        screenWidth = Screen.resolutions[i].width;
                        screenHeight = Screen.resolutions[i].height;
                    }

                }
            }

            // Forward wraps from the last entry to 0 and backward from 0 to the last entry. From
            // -1 (pending size not in the list), right picks 0 and left picks the last entry.
            if (globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyRightIsPressed())
            {
                globalDataManager.lockKeyPress(0.25f);
                if (indexResolution < screenWidthList.Count - 1)
                {
                    indexResolution++;
                }
                else
                {
                    indexResolution = 0;
                }
            }
            else if (globalDataManager.player1KeyLeftIsPressed())
            {
                if (indexResolution > 0)
                {
                    indexResolution--;
                }
                else
                {
                    indexResolution = screenWidthList.Count - 1;
                }
            }
            soundManager.PlayMenuSelect();
            Debug.Log(screenWidthList[0]);
            if (screenWidthList.Count > 1) Debug.Log(screenWidthList[1]);
            // Only the pending fields and the label change; the display changes when apply is
            // chosen.
            screenWidth = screenWidthList[indexResolution];
            screenHeight = screenHeightList[indexResolution];
            resolutionInputText.text = "< " + screenWidth + "x" + screenHeight + " >";
        }
	}
	/* update function for windowed */
	void UpdateWindowed(){
		
		// Flipping both images keeps exactly one shown, because OnEnable started them in opposite
		// states.
		if(globalDataManager.player1KeyEnterWasPressed() || 
		globalDataManager.player1KeyPunchWasPressed() || 
		globalDataManager.player1KeyKickWasPressed() ||
		globalDataManager.player1KeyJumpWasPressed() ||
		globalDataManager.player1KeyPickUpWasPressed())
		{
            globalDataManager.lockKeyPress(0.25f);
            checkBoxOnImage.enabled = !checkBoxOnImage.enabled;
            checkBoxOffImage.enabled = !checkBoxOffImage.enabled;
		}
	}

	/// <summary>
	/// Each assignment inside SetInt updates GlobalDataManager and saves the same value. The
	/// language is stored as the SystemLanguage integer of the matched label, and an unmatched
	/// label keeps the previous language.
	/// </summary>
	void UpdateApplyBtn(){

		if(globalDataManager.player1KeyEnterWasPressed() || 
		globalDataManager.player1KeyPunchWasPressed() || 
		globalDataManager.player1KeyKickWasPressed() ||
		globalDataManager.player1KeyJumpWasPressed() ||
		globalDataManager.player1KeyPickUpWasPressed())
		{
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuApply();
            PlayerPrefs.SetInt("ScreenWidth",globalDataManager.ScreenWidth = screenWidth);
            PlayerPrefs.SetInt("ScreenHeight",globalDataManager.ScreenHeight = screenHeight);
            // The visible off image is read as full-screen, the inverse of the windowed tick.
            globalDataManager.FullScreen = checkBoxOffImage.enabled;
            PlayerPrefs.SetInt("FullScreen", checkBoxOffImage.enabled ? 1 : 0);
            Screen.SetResolution(screenWidth, screenHeight, globalDataManager.FullScreen);
            SystemLanguage currentLang = globalDataManager.langue;

            if (languageInputText.text == "< FRENCH >")
            {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.French));
            }
            else if (languageInputText.text == "< ENGLISH >")
            {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.English));
            }
            else if (languageInputText.text == "< TURKISH >")
            {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.Turkish));
            }
            else if (languageInputText.text == "< GERMAN >")
            {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.German));
            }
            
            PlayerPrefs.Save();

            // A language change reloads the scene named "home" instead of refreshing this panel in
            // place. With the same language, the panel keeps its state.
            if (currentLang != globalDataManager.langue)
            {
                SceneManager.LoadScene("home");
            }
        }
	}

	/// <summary>
	/// Deactivating this object ends its Update calls, and the parent's first child becomes the
	/// active menu.
	/// </summary>
	void UpdateReturnBtn(){
		if(globalDataManager.player1KeyEnterWasPressed() || 
		globalDataManager.player1KeyPunchWasPressed() || 
		globalDataManager.player1KeyKickWasPressed() ||
		globalDataManager.player1KeyJumpWasPressed() ||
		globalDataManager.player1KeyPickUpWasPressed()){
			globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuBack();
            gameObject.SetActive(false);
			transform.parent.GetChild(0).gameObject.SetActive(true);
			languageInputText.color = resolutionInputText.color = Color.white;
		}
	}

}
