/*
 * Drives a video and language options panel whose settings live in the GlobalDataManager component
 * found by name. OnEnable copies the stored width, height and language, plus the live full-screen
 * state, into this panel's own fields and fills the labels from LangRecords. Each frame, Update
 * runs the handler for the row under the cursor and then moves the cursor, using the action set
 * taken from the sibling MenuInGame. Edits stay local to the panel until the apply row writes them
 * to GlobalDataManager and PlayerPrefs and calls Screen.SetResolution. The back row hides the
 * panel and shows the parent's first child.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using UnityEngine.SceneManagement;

public class VideoSettings : MonoBehaviour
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
    /// Frame image shown over the selected input row (0 to 2), while cadreBtn frames the apply or
    /// back row (3 or 4); UpdateFocus shows only one of the two at a time.
    /// </summary>
    public GameObject cadreInput;
    public GameObject cadreBtn;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    /// <summary>
    /// Cursor row: 0 language, 1 resolution, 2 windowed, 3 apply, 4 back. Update dispatches on it,
    /// and UpdateFocus places the frame from it.
    /// </summary>
    private int arrowPos;
    /// <summary>
    /// Position of the pending size in screenWidthList and screenHeightList. OnEnable resets it to
    /// -1, and it stays there until UpdateResolution finds the pending size in the rebuilt lists.
    /// </summary>
    private int indexResolution;
    /// <summary>
    /// Pending width and height shown by the panel; they reach GlobalDataManager only through the
    /// apply row.
    /// </summary>
    private int screenWidth;
    private int screenHeight;

    /// <summary>
    /// Display strings for the language row. UpdateLanguage and UpdateApplyBtn compare the label
    /// against the same literals, so an entry changed here must also change there, or the row stops
    /// cycling and apply saves no language.
    /// </summary>
    private string[] languages;

    public BeatemUpActionSet currentActionSet;

    private SoundManager soundManager;

    /// <summary>
    /// Parallel lists of distinct sizes, where entry k of both lists forms one width and height
    /// pair.
    /// </summary>
    private List<int> screenWidthList;
    private List<int> screenHeightList;

	void Awake () {
		languages = new string[]{"< FRENCH >","< ENGLISH >","< TURKISH >","< GERMAN >"};
	}

	/// <summary>
	/// Runs every time the panel is shown, including the off and on toggle in UpdateApplyBtn, so
	/// any pending edit is dropped and rebuilt from GlobalDataManager and the current screen.
	/// </summary>
	void OnEnable(){

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        indexResolution = -1;

        // The parent's first child is also the object UpdateReturnBtn reactivates, and it must
        // carry a MenuInGame component.
        currentActionSet = transform.parent.GetChild(0).GetComponent<MenuInGame>().currentActionSet;

        checkBoxOffImage = checkBoxOffGO.GetComponent<Image>();
        checkBoxOnImage = checkBoxOnGO.GetComponent<Image>();

        languageInputText = languageInputGO.GetComponent<Text>();

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        langRecords = globalDataManager.GetComponent<LangRecords>();
        screenWidth = globalDataManager.ScreenWidth;
        screenHeight = globalDataManager.ScreenHeight;

        resolutionInputText = resolutionInputGO.GetComponent<Text>();

        resolutionInputText.text = "< "+screenWidth+"x"+screenHeight+" >";

        // The on box means windowed, so it is shown when the screen is not full-screen.
        // UpdateApplyBtn later reads the off image's state as the full-screen flag.
        if (!Screen.fullScreen)
        {
            checkBoxOffImage.enabled = false;
            checkBoxOnImage.enabled = true;
        }
        else
        {
            checkBoxOffImage.enabled = true;
            checkBoxOnImage.enabled = false;
        }

        configSettingsGO.GetComponent<Text>().text = langRecords.GetLine(111);
        applyGO.GetComponent<Text>().text = langRecords.GetLine(112);
        backGO.GetComponent<Text>().text = langRecords.GetLine(102);
        languageGO.GetComponent<Text>().text = langRecords.GetLine(113);
        resolutionGO.GetComponent<Text>().text = langRecords.GetLine(114);
        windowedGO.GetComponent<Text>().text = langRecords.GetLine(115);

        // Any language other than French, Turkish or German falls to the default case and shows
        // English.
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

        

        // The row handler runs before the navigation checks, so it reads this frame's input while
        // the cursor is still on its row.
        switch (arrowPos)
        {
            case 0: UpdateLanguage(); break;
            case 1: UpdateResolution(); break;
            case 2: UpdateWindowed(); break;
            case 3: UpdateApplyBtn(); break;
            case 4: UpdateReturnBtn(); break;
        }

        // Down walks 0, 1, 2, 3 and then back to 0. From 4 the increment gives 5, which the range
        // check wraps to 0.
        if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey)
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
        else if (currentActionSet.PA_Up.Value >= 0.4f && globalDataManager.canPressKey)
        {
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            // Up walks 3, 2, 1, 0, and from 0 it wraps to 3 (0 minus 1 gives -1). From the back
            // row (4) it jumps to the windowed row (2).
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
        else if (currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f)
        {
            // Here left and right only switch between the side-by-side apply (3) and back (4)
            // rows; on rows 0 to 2 the row handlers use these directions.
            if (globalDataManager.canPressKey)
            {
                if (arrowPos == 3)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    arrowPos = 4;
                }
                else if (arrowPos == 4)
                {
                    globalDataManager.lockKeyPress(0.25f);
                    soundManager.PlayMenuSelect();
                    arrowPos = 3;
                }
            }
        }

		UpdateFocus(arrowPos);
	}

	/// <summary>
	/// Shows the input frame for rows 0 to 2 and sets its y to a fixed value (122, 85, 27). For
	/// rows 3 and 4 it shows the button frame and sets its x to 11.5 or 243, keeping the other
	/// coordinates.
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
	void UpdateLanguage(){
		// Right or confirm steps forward through French, English, Turkish and German. Left steps
		// backward through the same cycle.
		if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Right.Value >= 0.4f)
		{
            if (globalDataManager.canPressKey)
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
		}
		else if(currentActionSet.PA_Left.Value >= 0.4f && globalDataManager.canPressKey)
		{
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuSelect();
            if (languageInputText.text == "< FRENCH >") {
                languageInputText.text = "< GERMAN >";
            } else if (languageInputText.text == "< ENGLISH >") {
                languageInputText.text = "< FRENCH >";
            } else if (languageInputText.text == "< TURKISH >") {
                languageInputText.text = "< ENGLISH >";
            } else if (languageInputText.text == "< GERMAN >") {
                languageInputText.text = "< TURKISH >";
            }
		}
	}

	/* update function for input resolutions */
	void UpdateResolution(){
        // With no reported resolutions the lists would stay empty and the indexing below could not
        // pick an entry, so the row ignores input.
        if (Screen.resolutions.Length == 0) return;
		// The list is rebuilt on each press, so monitor changes are picked up. A resolution is
		// skipped only when the same width and height pair has already appeared.
		if(currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f)
		{
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                int i = 0;
                screenWidthList = new List<int>();
                screenHeightList = new List<int>();
                // Example: modes 1280x720, 1920x1080 and 1920x1080 at another refresh rate give
                // the lists [1280, 1920] and [720, 1080]. If the pending size is 1920x1080,
                // indexResolution becomes 1.
                for (; i < Screen.resolutions.Length; i++)
                {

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

                // Right or confirm steps forward and wraps from the last entry to 0, while left
                // steps back and wraps from 0 to the last entry. With the example lists and index
                // 1, right gives 0, so the label shows 1280x720. An index of -1 (size not found
                // since OnEnable) makes right pick entry 0 and left pick the last one.
                if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Right.Value >= 0.4f)
                {
                    if (globalDataManager.canPressKey)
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
                }
                else if (currentActionSet.PA_Left.Value >= 0.4f)
                {
                    if (globalDataManager.canPressKey)
                    {
                        globalDataManager.lockKeyPress(0.25f);
                        if (indexResolution > 0)
                        {
                            indexResolution--;
                        }
                        else
                        {
                            indexResolution = screenWidthList.Count - 1;
                        }
                    }
                }
                soundManager.PlayMenuSelect();
                Debug.Log(screenWidthList[0]);
                if (screenWidthList.Count > 1) Debug.Log(screenWidthList[1]);
                screenWidth = screenWidthList[indexResolution];
                screenHeight = screenHeightList[indexResolution];
                resolutionInputText.text = "< " + screenWidth + "x" + screenHeight + " >";
            }

		}
	}
	/* update function for windowed */
	void UpdateWindowed(){
		
		// Any confirm or action button flips both images together, so the one-on, one-off pair set
		// by OnEnable stays paired.
		if(currentActionSet.PA_Enter.WasPressed || 
		currentActionSet.PA_Punch.WasPressed || 
		currentActionSet.PA_Kick.WasPressed ||
		currentActionSet.PA_Jump.WasPressed ||
		currentActionSet.PA_PickUp.WasPressed
		)
		{
            globalDataManager.lockKeyPress(0.25f);
            checkBoxOnImage.enabled = !checkBoxOnImage.enabled;
            checkBoxOffImage.enabled = !checkBoxOffImage.enabled;
		}
	}

	/// <summary>
	/// Commits the pending edits. Each assignment inside SetInt stores the value in
	/// GlobalDataManager and passes the same value on to PlayerPrefs. The language is saved as the
	/// SystemLanguage integer matching the label, and a label that matches none of the four
	/// literals leaves the language as it was.
	/// </summary>
	void UpdateApplyBtn(){

		if(currentActionSet.PA_Enter.WasPressed || 
		currentActionSet.PA_Punch.WasPressed || 
		currentActionSet.PA_Kick.WasPressed ||
		currentActionSet.PA_Jump.WasPressed ||
		currentActionSet.PA_PickUp.WasPressed
		)
		{
            globalDataManager.lockKeyPress(0.25f);
            PlayerPrefs.SetInt("ScreenWidth",globalDataManager.ScreenWidth = screenWidth);
            PlayerPrefs.SetInt("ScreenHeight",globalDataManager.ScreenHeight = screenHeight);
            // Full-screen is true when the off image is visible, which matches how OnEnable set
            // the boxes from Screen.fullScreen.
            globalDataManager.FullScreen = checkBoxOffImage.enabled;
            PlayerPrefs.SetInt("FullScreen", checkBoxOffImage.enabled ? 1 : 0);
            Screen.SetResolution(screenWidth, screenHeight, globalDataManager.FullScreen);
            SystemLanguage currentLang = globalDataManager.langue;

            if (languageInputText.text == "< FRENCH >") {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.French));
            } else if (languageInputText.text == "< ENGLISH >") {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.English));
            } else if (languageInputText.text == "< TURKISH >") {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.Turkish));
            } else if (languageInputText.text == "< GERMAN >") {
                PlayerPrefs.SetInt("Language", (int)(globalDataManager.langue = SystemLanguage.German));
            }
            
            PlayerPrefs.Save();

            // Toggling the object off and on makes Unity run OnEnable again, which reloads every
            // label from LangRecords and resets the cursor and pending values. With the same
            // language, the panel keeps its state.
            if (currentLang != globalDataManager.langue)
            {
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
            soundManager.PlayMenuApply();
        }
	}

	/// <summary>
	/// Hides this panel and reactivates the parent's first child, the menu that supplied the action
	/// set.
	/// </summary>
	void UpdateReturnBtn(){
		if(currentActionSet.PA_Enter.WasPressed || 
		currentActionSet.PA_Punch.WasPressed || 
		currentActionSet.PA_Kick.WasPressed ||
		currentActionSet.PA_Jump.WasPressed ||
		currentActionSet.PA_PickUp.WasPressed
		){
            globalDataManager.lockKeyPress(0.25f);
            gameObject.SetActive(false);
            transform.parent.GetChild(0).gameObject.SetActive(true);
            languageInputText.color = resolutionInputText.color = Color.white;
            soundManager.PlayMenuBack();
        }
	}

}
