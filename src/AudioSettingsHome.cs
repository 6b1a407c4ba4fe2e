/*
 * Drives a keyboard-navigated audio settings panel with five rows: music volume, effect volume,
 * mute, Apply and Back. OnEnable reads the live music and effect AudioSources into the bar scales,
 * percentage labels and checkbox, so the panel opens showing the current state. Each frame, Update
 * runs the handler for the focused row, then moves focus on up, down, left or right, then
 * repositions the highlight frame. Edits change only the bar scales and checkbox images. Apply
 * copies them into the AudioSources and PlayerPrefs, while Back hides the panel without applying,
 * and the next OnEnable reloads the real values.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsHome : MonoBehaviour {

	private GlobalDataManager globalDataManager;
	private LangRecords langRecords;
	/// <summary>
	/// Focused row: 0 music volume, 1 effect volume, 2 mute, 3 Apply, 4 Back.
	/// </summary>
	private int arrowPos;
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
	private Text musicPercentText;
	private Text soundEffectPercentText;
	private Image musicBarImage;
	private Image effectBarImage;
	private Image checkBoxOffImage;
	private Image checkBoxOnImage;
	private AudioSource musicAudioSource;
	private AudioSource effectAudioSource;
	private SoundManager soundManager;
	public GameObject cadreInput;
	public GameObject cadreBtn;
		
	void Awake() {
		
	}
		
	void OnEnable() {
		// The lookups run on every enable, not once in Awake, so each opening picks up the objects
		// present in the scene at that moment.
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		checkBoxOffImage = checkBoxOffGO.GetComponent<Image>();
		checkBoxOnImage = checkBoxOnGO.GetComponent<Image>();
		musicPercentText = musicVolumePercentGO.GetComponent<Text>();
		soundEffectPercentText = effectVolumePercentGO.GetComponent<Text>();
		musicBarImage = musicVolumeBarGO.GetComponent<Image>();
		effectBarImage = effectVolumeBarGO.GetComponent<Image>();
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		langRecords = globalDataManager.GetComponent<LangRecords>();
		musicAudioSource = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
		// The bar's X scale holds the pending volume in the 0..1 range. The volume handlers edit
		// it, and Apply reads it back into the AudioSource.
		musicBarImage.transform.localScale = new Vector3(musicAudioSource.volume, 1f, 1f);
		musicPercentText.text = ((int)Mathf.Round(musicAudioSource.volume * 100)) + "%";
		effectAudioSource = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
		// Example: a volume of 0.456 rounds to 46 and shows "46%".
		soundEffectPercentText.text = ((int)Mathf.Round(effectAudioSource.volume * 100)) + "%";
		effectBarImage.transform.localScale = new Vector3(effectAudioSource.volume, 1f, 1f);
		// The checkbox mirrors only the music source's mute flag. Apply always writes the same
		// flag to both sources, so they stay equal after an Apply.
		if(musicAudioSource.mute) {
			checkBoxOffImage.enabled = false;
			checkBoxOnImage.enabled = true;
		} else {
			checkBoxOffImage.enabled = true;
			checkBoxOnImage.enabled = false;
		}
		configSettingsGO.GetComponent<Text>().text = langRecords.GetLine(106);
		musicVolumGO.GetComponent<Text>().text = langRecords.GetLine(148);
		effectVolumeGO.GetComponent<Text>().text = langRecords.GetLine(149);
		muteGO.GetComponent<Text>().text = langRecords.GetLine(150);
		applyGO.GetComponent<Text>().text = langRecords.GetLine(112);
		backGO.GetComponent<Text>().text = langRecords.GetLine(102);
		// Focus restarts on the music row every time the panel opens.
		arrowPos = 0;
		Debug.Log("enable");
		
	}

	void Start () {
		
	}
	
	void Update () {
		// The focused row's action runs before navigation, so a left or right press on rows 0 and
		// 1 changes volume and does not move focus.
		switch(arrowPos) {
			case 0:
				UpdateMusicVolume();
			break;
			case 1:
				UpdateSoundVolume();
			break;		
			case 2:
				UpdateMuteSound();
			break;
			case 3:
				UpdateApplyBtn();
			break;
			case 4:
				UpdateReturnBtn();
			break;
		}
		if(globalDataManager.player1KeyDownIsPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			// Down from Apply (3) wraps to 0. Down from Back (4) reaches 5, which the check below
			// resets to 0. From 0, 1 or 2 it steps to the next row, so 2 goes to Apply.
			if(arrowPos != 3) {
				arrowPos++;
			} else {
				arrowPos = 0;
			}
			if(arrowPos >= 5) {
				arrowPos = 0;
			}
		} else if(globalDataManager.player1KeyUpIsPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			// Up from Back (4) jumps to the mute row (2). Up from 0 gives -1, which wraps to Apply
			// (3).
			if(arrowPos != 4) {
				arrowPos--;
			} else {
				arrowPos = 2;
			}
			if(arrowPos < 0) {
				arrowPos = 3;
			}
		} else if(globalDataManager.player1KeyLeftIsPressed() || globalDataManager.player1KeyRightIsPressed()) {
			// Left and right only move focus between the two buttons on the same line. On rows 0
			// to 2, these keys are handled by the row handlers above.
			if(arrowPos == 3) {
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
	
	private void UpdateFocus(int position) {
		// Only one highlight frame is visible at a time. Rows 0 to 2 use the input frame, moved
		// vertically to that row's Y. Rows 3 and 4 use the button frame, moved horizontally.
		if(arrowPos < 3) {
			cadreInput.GetComponent<Image>().enabled = true;
			cadreBtn.GetComponent<Image>().enabled = false;
			float posY = 122f;
			switch(arrowPos) {
				case 0:
					posY = 122f;
				break;
				case 1:
					posY = 85f;
				break;
				case 2:
					posY = 27f;
				break;
			}
			cadreInput.GetComponent<RectTransform>().localPosition = new Vector3(cadreInput.GetComponent<RectTransform>().localPosition.x, posY, cadreInput.GetComponent<RectTransform>().localPosition.z);
		} else {
			cadreInput.GetComponent<Image>().enabled = false;
			cadreBtn.GetComponent<Image>().enabled = true;
			float posX = 11.5f;
			if(arrowPos == 3) {
				posX = 11.5f;
			} else {
				posX = 243f;
			}
			cadreBtn.GetComponent<RectTransform>().localPosition = new Vector3(posX, cadreBtn.GetComponent<RectTransform>().localPosition.y, cadreBtn.GetComponent<RectTransform>().localPosition.z);
		}
	}
	
	private void UpdateMusicVolume() {
		if(globalDataManager.player1KeyLeftIsPressed()) {
			// Uses a 0.05 lock instead of the 0.25 used for moving between rows, so volume steps
			// can follow each other faster.
			globalDataManager.lockKeyPress(0.05f);
			// A 0.05 step down is taken only when it cannot go below zero; otherwise the bar snaps
			// to 0. Example: 0.03 becomes 0 and shows "0%".
			if(musicBarImage.transform.localScale.x >= 0.05f) {
				musicBarImage.transform.localScale = new Vector3(musicBarImage.transform.localScale.x - 0.05f, 1f, 1f);
				musicPercentText.text = ((int)Mathf.Round(musicBarImage.transform.localScale.x * 100)) + "%";
			} else {
				musicPercentText.text = "0%";
				musicBarImage.transform.localScale = new Vector3(0f, 1f, 1f);
			}
			Color newPercentTextColor;
			// The percentage text is tinted to mark a change not yet applied. Apply and Back reset
			// it to white.
			if(ColorUtility.TryParseHtmlString("#FF5858FF", out newPercentTextColor)) {
				musicPercentText.color = newPercentTextColor;
			}
		} else if(globalDataManager.player1KeyRightIsPressed()) {
			globalDataManager.lockKeyPress(0.05f);
			// The step up is clamped the same way: 0.97 exceeds 0.95, so the bar snaps to 1 and
			// shows "100%".
			if(musicBarImage.transform.localScale.x <= 0.95f) {
				musicBarImage.transform.localScale = new Vector3(musicBarImage.transform.localScale.x + 0.05f, 1f, 1f);
				musicPercentText.text = ((int)Mathf.Round(musicBarImage.transform.localScale.x * 100)) + "%";
			} else {
				musicPercentText.text = "100%";
				musicBarImage.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			Color newPercentTextColor;
			if(ColorUtility.TryParseHtmlString("#FF5858FF", out newPercentTextColor)) {
				musicPercentText.color = newPercentTextColor;
			}
		}
	}
	
	/// <summary>
	/// Same stepping and clamping as the music handler, applied to the effect bar and its
	/// percentage text.
	/// </summary>
	private void UpdateSoundVolume() {
		if(globalDataManager.player1KeyLeftIsPressed()) {
			globalDataManager.lockKeyPress(0.05f);
			if(effectBarImage.transform.localScale.x >= 0.05f) {
				effectBarImage.transform.localScale = new Vector3(effectBarImage.transform.localScale.x - 0.05f, 1f, 1f);
				soundEffectPercentText.text = ((int)Mathf.Round(effectBarImage.transform.localScale.x * 100)) + "%";
			} else {
				soundEffectPercentText.text = "0%";
				effectBarImage.transform.localScale = new Vector3(0f, 1f, 1f);
			}
			Color newPercentTextColor;
			if(ColorUtility.TryParseHtmlString("#FF5858FF", out newPercentTextColor)) {
				soundEffectPercentText.color = newPercentTextColor;
			}
		} else if(globalDataManager.player1KeyRightIsPressed()) {
			globalDataManager.lockKeyPress(0.05f);
			if(effectBarImage.transform.localScale.x <= 0.95f) {
				effectBarImage.transform.localScale = new Vector3(effectBarImage.transform.localScale.x + 0.05f, 1f, 1f);
				soundEffectPercentText.text = ((int)Mathf.Round(effectBarImage.transform.localScale.x * 100)) + "%";
			} else {
				soundEffectPercentText.text = "100%";
				effectBarImage.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			Color newPercentTextColor;
			if(ColorUtility.TryParseHtmlString("#FF5858FF", out newPercentTextColor)) {
				soundEffectPercentText.color = newPercentTextColor;
			}
		}
	}
	
	private void UpdateMuteSound() {
		// Any of the five confirm keys toggles both checkbox images. Only the visual state changes
		// here; the sources are muted on Apply.
		if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			checkBoxOnImage.enabled = !checkBoxOnImage.enabled;
			checkBoxOffImage.enabled = !checkBoxOffImage.enabled;
		}
	}
	
	private void UpdateApplyBtn() {
		if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();
			// The On image being enabled is what means muted, for both sources.
			effectAudioSource.mute = checkBoxOnImage.enabled;
			musicAudioSource.mute = checkBoxOnImage.enabled;
			PlayerPrefs.SetInt("SoundMuted", musicAudioSource.mute ? 1 : 0);
			// Volumes are taken from the bar scales, so the values shown on the bars become the
			// live volumes.
			effectAudioSource.volume = effectBarImage.transform.localScale.x;
			Debug.Log(effectAudioSource.volume);
			musicAudioSource.volume = musicBarImage.transform.localScale.x;
			// Each assignment inside the call also updates the matching GlobalDataManager field,
			// so the persisted value and the in-memory value are the same number.
			PlayerPrefs.SetFloat("MusicVolume", globalDataManager.MusicVolume = musicAudioSource.volume);
			PlayerPrefs.SetFloat("SoundEffectVolume", globalDataManager.SoundEffectVolume = effectAudioSource.volume);
			// PlayerPrefs.Save writes the three keys to disk immediately.
			PlayerPrefs.Save();
			musicPercentText.color = soundEffectPercentText.color = Color.white;
		}
	}
	
	private void UpdateReturnBtn() {
		if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuBack();
			// Hides this panel and shows the parent's first child. Unapplied bar and checkbox
			// edits are dropped, because OnEnable reloads them from the AudioSources.
			gameObject.SetActive(false);
			transform.parent.GetChild(0).gameObject.SetActive(true);
			musicPercentText.color = soundEffectPercentText.color = Color.white;
		}
	}
}
