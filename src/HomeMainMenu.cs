/*
 * Drives the home screen's main menu from player 1's input. Start fills the labels from language
 * lines, builds the arcade sub-options from the campaign saves found in PlayerPrefs, and
 * highlights the first entry. Each frame, unless paused or inside the short wait after enabling,
 * UpdateArrowPos moves a cursor over nine entries (a column plus a row of options). Update then
 * passes control to the handler for that entry. On a confirm key the handler loads a scene, quits,
 * or hides this object and shows a sibling panel, picked by child index under the same parent.
 * Every handled key calls lockKeyPress(0.25f) on GlobalDataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

public class HomeMainMenu : MonoBehaviour
{

	public GameObject arcadeModeTitle;
	public GameObject arcadeModeSelect;
	public GameObject relaxMode;
	public GameObject championMode;
	public GameObject hiScore;
	public GameObject optionsTitle;
	public GameObject optionsVideo;
	public GameObject optionsAudio;
	public GameObject optionsControls;
	public GameObject exit;

	public GameObject arcadeHelp;
	public GameObject relaxHelp;
	public GameObject championHelp;
	public GameObject helpBox;

	public GameObject credits;

	/// <summary>
	/// Cleared in Start; while either this or wait is true, Update handles no input.
	/// </summary>
	[HideInInspector] public bool pause;
	/// <summary>
	/// Raised by OnEnable and cleared by WaitEnd a frame later.
	/// </summary>
	[HideInInspector] public bool wait;

	/// <summary>
	/// Cursor index from 0 to 8, matching both the case numbers in Update and the positions in
	/// textes: 0 arcade, 1 relax, 2 champion, 3 leaderboard, 4 to 6 video, audio and controls, 7
	/// exit, 8 credits.
	/// </summary>
	private int arrowPos = 0;
	GlobalDataManager globalDataManager;
	LangRecords langRecords;

	Color colorOn;
	/// <summary>
	/// Labels in cursor order; UpdateColors indexes this array with arrowPos, so its nine entries
	/// and their order must stay in step with the switch in Update.
	/// </summary>
	Text[] textes;

	/// <summary>
	/// Localized labels cycled by left and right on the arcade entry; UpdateArcadeMode matches the
	/// shown text back to language lines to pick the action.
	/// </summary>
	List<string> arcadeModeOptions;
	int indexArcadeModeOption;

	SoundManager soundManager;

	// Use this for initialization
	void Start()
	{
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		arcadeModeOptions = new List<string>();
		indexArcadeModeOption = 0;

		pause = false;

		// colorOn marks the selected label; every other label is drawn white.
		ColorUtility.TryParseHtmlString("#FF1515FF", out colorOn);
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		langRecords = globalDataManager.GetComponent<LangRecords>();

		textes = new Text[] { arcadeModeSelect.GetComponent<Text>(), relaxMode.GetComponent<Text>(), championMode.GetComponent<Text>(), hiScore.GetComponent<Text>(), optionsVideo.GetComponent<Text>(), optionsAudio.GetComponent<Text>(), optionsControls.GetComponent<Text>(), exit.GetComponent<Text>(), credits.GetComponent<Text>() };

		Debug.Log(langRecords.GetLine(78)); //  " MODE ARCADE "
		arcadeModeTitle.GetComponent<Text>().text = langRecords.GetLine(78); //  " MODE ARCADE "
		relaxMode.GetComponent<Text>().text = langRecords.GetLine(79); //       " MODE RELAX "
		championMode.GetComponent<Text>().text = langRecords.GetLine(80); //    " MODE CHAMPION "
		hiScore.GetComponent<Text>().text = langRecords.GetLine(81); //         " DYNAMIC LEADERBOARD "
		optionsTitle.GetComponent<Text>().text = langRecords.GetLine(82); //    " OPTIONS "
		optionsVideo.GetComponent<Text>().text = langRecords.GetLine(83); //    " VIDEO "
		optionsAudio.GetComponent<Text>().text = langRecords.GetLine(84); //    " AUDIO "
		optionsControls.GetComponent<Text>().text = langRecords.GetLine(85); // " CONTROLS "
		exit.GetComponent<Text>().text = langRecords.GetLine(86); //            " EXIT "

		// A continue option is added only for a campaign whose save key exists, while both
		// new-game options are always added. The list therefore holds two to four entries and
		// index 0 is always valid. Example: with only a solo save the order is Solo Mode, Solo New
		// Game, Coop New Game.
		if (PlayerPrefs.HasKey("Campagne1Player"))
		{
			arcadeModeOptions.Add(langRecords.GetLine(87)); // " Solo Mode "
		}
			
		if (PlayerPrefs.HasKey("Campagne2Player"))
		{
		  arcadeModeOptions.Add(langRecords.GetLine(88)); // " Coop Mode "
		}
		arcadeModeOptions.Add(langRecords.GetLine(89)); // " Solo New Game "
		arcadeModeOptions.Add(langRecords.GetLine(90)); // " Coop New Game "

		arcadeModeSelect.GetComponent<Text>().text = arcadeModeOptions[0];

		// Resets to the arcade entry and refreshes highlight and help, so the screen matches the
		// cursor before any input.
		arrowPos = 0;
		UpdateColors();
		UpdateHelpBox();
	}

	// Update is called once per frame
	void Update()
	{
		// The handler runs after UpdateArrowPos in the same frame, so it acts on the entry the
		// cursor has just moved to.
		if (!pause && !wait)
		{
			UpdateArrowPos();

			switch (arrowPos)
			{
				case 0: //	ARCADE MODE
					UpdateArcadeMode();
					break;
				case 1: //	RELAX MODE
					UpdateRelaxMode();
					break;
				case 2: //	CHAMPION MODE
					UpdateChampionMode();
					break;
				case 3: //	DYNAMIC LEADERBOARD
					UpdateHiScores();
					break;
				case 4: //	OPTIONS VIDEO
					UpdateVideoOptions();
					break;
				case 5: //	OPTIONS AUDIO
					UpdateAudioOptions();
					break;
				case 6: //	OPTIONS CONTROLS
					UpdateControlsOptions();
					break;
				case 7: //	EXIT
					UpdateExit();
					break;
				case 8: //	CREDITS
					UpdateCredits();
					break;
			}
		}
	}

	/// <summary>
	/// Runs on every enable, including when a sub-panel shows this menu again. wait keeps Update
	/// from reading input until WaitEnd resumes a frame later, so a press from the frame of the
	/// switch is not handled here.
	/// </summary>
	void OnEnable()
	{
		wait = true;
		StartCoroutine(WaitEnd());
	}

	IEnumerator WaitEnd()
	{
		yield return null;
		wait = false;
	}

	/// <summary>
	/// Down walks 0 to 4, sends any options entry (4 to 6) to exit, exit back to 0, and credits to
	/// 4. Up walks 3 back to 0, wraps 0 to 7, sends options to 3, exit to 4 and credits to 2. Left
	/// and right swap leaderboard with credits and cycle the three options entries; on 0, 1, 2 and
	/// 7 they leave the cursor alone.
	/// </summary>
	private void UpdateArrowPos()
	{
		if (globalDataManager.player1KeyDownIsPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			if (arrowPos == 8)
			{
				//	MOVE TO OPTIONS
				arrowPos = 4;
			}
			else if (arrowPos < 4) {
				// MENU SELECT DOWN
				arrowPos++;
			}
			else if (arrowPos < 7)
			{
				//MOVE TO EXIT
				arrowPos = 7;
			}
			else {
				// BACK TO MENU UP
				arrowPos = 0;
			}
			UpdateColors();
			UpdateHelpBox();
		}
		else if (globalDataManager.player1KeyUpIsPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			if (arrowPos == 8)
			{
				//	MOVE TO CHAMPION MODE
				arrowPos = 2;
			}
			else if (arrowPos < 4)
			{
				// MENU SELECT UP
				arrowPos--;
			}
			else if (arrowPos < 7)
			{
				// MOVE TO LEADERBOARD
				arrowPos = 3;
			}
			else {
				//	BACK TO OPTIONS
				arrowPos = 4;
			}
			// Only reachable from 0, where the decrement gives -1; it wraps to exit.
			if (arrowPos < 0) {
				arrowPos = 7;
			}
			UpdateColors();
			UpdateHelpBox();
		}
		else if (
			globalDataManager.player1KeyLeftIsPressed())
		{
			// Left and right lock input only when they move the cursor, so on the arcade entry no
			// lock is set here and UpdateArcadeMode can still read the press to cycle its options.
			if (arrowPos == 8)
			{
				//	BACK TO LEADERBOARD
				globalDataManager.lockKeyPress(0.25f);
				arrowPos = 3;
				soundManager.PlayMenuSelect();
			}
			else if (arrowPos == 3) {
				//	GOTO CREDITS
				globalDataManager.lockKeyPress(0.25f);
				arrowPos = 8;
				soundManager.PlayMenuSelect();
			}
			else if (arrowPos == 4)
			{
				// OPTIONS VIDEO
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 6;
			}
			else if (arrowPos == 5) {
				// OPTIONS AUDIO
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 4;
			}
			else if (arrowPos == 6)
			{
				// OPTIONS CONTROLS
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 5;
			}
			// Colors and help are refreshed on every left or right press, even when the cursor did
			// not move.
			UpdateColors();
			UpdateHelpBox();
		}
		else if (
			globalDataManager.player1KeyRightIsPressed()) {
			if (arrowPos == 8)
			{
				//	BACK TO LEADERBOARD
				globalDataManager.lockKeyPress(0.25f);
				arrowPos = 3;
				soundManager.PlayMenuSelect();
			}
			else if (arrowPos == 3) {
				//	GOTO CREDITS
				globalDataManager.lockKeyPress(0.25f);
				arrowPos = 8;
				soundManager.PlayMenuSelect();
			}
			else if (arrowPos == 4)
			{
				// OPTIONS AUDIO
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 5;
			}
			else if (arrowPos == 5) {
				// OPTIONS CONTROLS
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 6;
			}
			else if (arrowPos == 6)
			{
				// OPTIONS VIDEO
				globalDataManager.lockKeyPress(0.25f);
				soundManager.PlayMenuSelect();
				arrowPos = 4;
			}
			UpdateColors();
			UpdateHelpBox();
		}
	}

	/// <summary>
	/// Left and right cycle the arcade options with wraparound. With three options, left from index
	/// 0 goes to 2, and right from 2 goes to 0.
	/// </summary>
	private void UpdateArcadeMode()
	{	
		if (globalDataManager.player1KeyLeftIsPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			indexArcadeModeOption--;
			if (indexArcadeModeOption < 0)
			{
				indexArcadeModeOption = arcadeModeOptions.Count - 1;
			}
			arcadeModeSelect.GetComponent<Text>().text = arcadeModeOptions[indexArcadeModeOption];
		}
		else if (globalDataManager.player1KeyRightIsPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuSelect();
			indexArcadeModeOption++;
			if (indexArcadeModeOption > arcadeModeOptions.Count - 1)
			{
				indexArcadeModeOption = 0;
			}
			arcadeModeSelect.GetComponent<Text>().text = arcadeModeOptions[indexArcadeModeOption];
		}


		// Any of five confirm keys selects. The shown text is checked against the four option
		// labels in order, so the action follows the label rather than the index, and the first
		// matching label wins.
		if (globalDataManager.player1KeyEnterWasPressed()
			|| globalDataManager.player1KeyPunchWasPressed()
			|| globalDataManager.player1KeyKickWasPressed()
			|| globalDataManager.player1KeyJumpWasPressed()
			|| globalDataManager.player1KeyPickUpWasPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			
			if (langRecords.GetLine(87) == arcadeModeSelect.GetComponent<Text>().text)
			{
				LaunchSoloGame();
			}
			else if (langRecords.GetLine(88) == arcadeModeSelect.GetComponent<Text>().text)
			{
				LaunchCoopGame();
			}
			else if (langRecords.GetLine(89) == arcadeModeSelect.GetComponent<Text>().text)
			{
				PrepareNewSoloGame();
			}
			else if (langRecords.GetLine(90) == arcadeModeSelect.GetComponent<Text>().text)
			{
				PrepareNewCoopGame();
			}
		}
	}

	/// <summary>
	/// Continues the solo campaign: the JSON stored under Campagne1Player becomes the current
	/// SaveData, saving is switched on, and the scene named in that save is loaded.
	/// </summary>
	private void LaunchSoloGame()
	{
		soundManager.PlayMenuApply();
		globalDataManager.shouldSaveData = true;
		globalDataManager.currentSaveData = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne1Player"));
		SceneManager.LoadScene(globalDataManager.currentSaveData.CurrentSceneName);
	}

	/// <summary>
	/// Same as LaunchSoloGame, but reads the Campagne2Player save.
	/// </summary>
	private void LaunchCoopGame()
	{
		soundManager.PlayMenuApply();
		globalDataManager.shouldSaveData = true;
		globalDataManager.currentSaveData = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne2Player"));
		SceneManager.LoadScene(globalDataManager.currentSaveData.CurrentSceneName);
	}

	/// <summary>
	/// Starts a fresh SaveData under the solo key without loading a scene, then hands over to the
	/// panel at child 7, which carries a NewGameUI. alertNewGame is set only when a save under this
	/// key already exists. It is set before the panel is activated, so it is in place when that
	/// panel's enable callbacks run.
	/// </summary>
	private void PrepareNewSoloGame()
	{
		globalDataManager.currentSaveData = new SaveData("Campagne1Player", 1);
		globalDataManager.shouldSaveData = true;

		this.gameObject.SetActive(false);
		soundManager.PlayMenuApply();

		if (PlayerPrefs.HasKey("Campagne1Player"))
		{
			transform.parent.GetChild(7).GetComponent<NewGameUI>().alertNewGame = true;	
		}
		transform.parent.GetChild(7).gameObject.SetActive(true);

		
	}

	/// <summary>
	/// Coop counterpart of PrepareNewSoloGame, using the Campagne2Player key and 2 in place of 1.
	/// </summary>
	private void PrepareNewCoopGame()
	{
		globalDataManager.currentSaveData = new SaveData("Campagne2Player", 2);
		globalDataManager.shouldSaveData = true;

		this.gameObject.SetActive(false);
		soundManager.PlayMenuApply();

		if (PlayerPrefs.HasKey("Campagne2Player"))
		{
			transform.parent.GetChild(7).GetComponent<NewGameUI>().alertNewGame = true;
		}
		transform.parent.GetChild(7).gameObject.SetActive(true);
	}

	/// <summary>
	/// Relax, champion and leaderboard share this pattern: any confirm key plays the apply sound
	/// and loads a fixed scene by name.
	/// </summary>
	private void UpdateRelaxMode() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed()) {

			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();
			SceneManager.LoadScene("modeRelax");
		}
	}

	private void UpdateChampionMode() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();
			SceneManager.LoadScene("modeChampion");
		}
	}

	private void UpdateHiScores() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();
			SceneManager.LoadScene("hiScores");
		}
	}

	/// <summary>
	/// Video and audio hide this menu and show the sibling panels at child 6 and child 5; if this
	/// menu is enabled again, OnEnable reruns its wait.
	/// </summary>
	private void UpdateVideoOptions() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();

			gameObject.SetActive(false);
			transform.parent.GetChild(6).gameObject.SetActive(true);
		}
	}

	private void UpdateAudioOptions() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();

			gameObject.SetActive(false);
			transform.parent.GetChild(5).gameObject.SetActive(true);

		}
	}

	/// <summary>
	/// Reads the device-bound and keyboard action sets separately instead of the combined helpers.
	/// A confirm from the bound device opens the panel at child 1, and a keyboard confirm opens the
	/// one at child 2. The device set is checked first, so it wins if both fire together.
	/// </summary>
	private void UpdateControlsOptions() { 

		if (globalDataManager.player1Actions.PA_Enter.WasPressed
		 || globalDataManager.player1Actions.PA_Punch.WasPressed
		 || globalDataManager.player1Actions.PA_Kick.WasPressed
		 || globalDataManager.player1Actions.PA_Jump.WasPressed
		 || globalDataManager.player1Actions.PA_PickUp.WasPressed)
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();

			gameObject.SetActive(false);
			transform.parent.GetChild(1).gameObject.SetActive(true);
		}
		else if (globalDataManager.player1ActionsKeyboard.PA_Enter.WasPressed
		 || globalDataManager.player1ActionsKeyboard.PA_Punch.WasPressed
		 || globalDataManager.player1ActionsKeyboard.PA_Kick.WasPressed
		 || globalDataManager.player1ActionsKeyboard.PA_Jump.WasPressed
		 || globalDataManager.player1ActionsKeyboard.PA_PickUp.WasPressed)
		{
			globalDataManager.lockKeyPress(0.25f);

			gameObject.SetActive(false);
			transform.parent.GetChild(2).gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Application.Quit ends a built player; in the Unity editor it has no effect.
	/// </summary>
	private void UpdateExit() {

		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed()) {
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuBack();
			Application.Quit();
		}
	}

	private void UpdateCredits()
	{
		if (globalDataManager.player1KeyEnterWasPressed()
		 || globalDataManager.player1KeyPunchWasPressed()
		 || globalDataManager.player1KeyKickWasPressed()
		 || globalDataManager.player1KeyJumpWasPressed()
		 || globalDataManager.player1KeyPickUpWasPressed())
		{
			globalDataManager.lockKeyPress(0.25f);
			soundManager.PlayMenuApply();

			gameObject.SetActive(false);
			SceneManager.LoadScene("credits");
		}
	}

	/// <summary>
	/// Whitens every label, then colors only the one at arrowPos, so exactly one label is
	/// highlighted; arrowPos must be between 0 and 8 here.
	/// </summary>
	private void UpdateColors() {
		foreach (Text text in textes)
		{
			text.color = Color.white;
		}

		textes[arrowPos].color = colorOn;
	}

	/// <summary>
	/// Only the three game modes have help panels; for any other entry the whole help box is hidden
	/// and the inner panels are left as they were.
	/// </summary>
	private void UpdateHelpBox() {
		if (arrowPos == 0)
		{
			helpBox.SetActive(true);
			arcadeHelp.SetActive(true);
			relaxHelp.SetActive(false);
			championHelp.SetActive(false);
		}
		else if (arrowPos == 1)
		{
			helpBox.SetActive(true);
			arcadeHelp.SetActive(false);
			relaxHelp.SetActive(true);
			championHelp.SetActive(false);
		}
		else if (arrowPos == 2)
		{
			helpBox.SetActive(true);
			arcadeHelp.SetActive(false);
			relaxHelp.SetActive(false);
			championHelp.SetActive(true);
		}
		else {
			helpBox.SetActive(false);
		}
	}
}
