using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

/// <summary>
/// The game's global object, on the GameObject named "GlobalDataManager" (which also carries
/// LangRecords, EnemiesModel, PopArrow and the two ComboBuffers). It survives scene loads and holds
/// the input sets and their helpers, the menu key lock, the running save, the hi-score tables and
/// the user settings. Everything is ready at the end of Awake, because other scripts read it from
/// their own Awake, OnEnable or Start.
/// </summary>
public class GlobalDataManager : MonoBehaviour {

	/// <summary>
	/// Weapon values compared with Character.WeaponCarried, an int, so these are int constants
	/// rather than an enum.
	/// </summary>
	public static class Weapon {
		public const int GROUND = 0;
	}

	// Input sets: gamepad sets hold device bindings only, keyboard sets key bindings only.
	[HideInInspector]
	public BeatemUpActionSet player1Actions;
	[HideInInspector]
	public BeatemUpActionSet player2Actions;
	[HideInInspector]
	public BeatemUpActionSet player1ActionsKeyboard;
	[HideInInspector]
	public BeatemUpActionSet player2ActionsKeyboard;

	// The running game: null at start and when leaving a game; set by the menus.
	[HideInInspector]
	public SaveData currentSaveData;
	[HideInInspector]
	public bool shouldSaveData;
	[HideInInspector]
	public int modeChampionCurrentChapter;
	[HideInInspector]
	public int modeChampionCurrentDifficulty;
	[HideInInspector]
	public int modeRelaxCurrentChapter;

	// Hi-scores: chaptersHiScores[chapter - 1] for chapters 1 to 9.
	[HideInInspector]
	public HiScores campaignHiScores;
	[HideInInspector]
	public HiScores[] chaptersHiScores;
	/// <summary>
	/// Which player the "endGameHiScore" scene asks a name from; set by checkIfHiScoreIsReached.
	/// </summary>
	[HideInInspector]
	public bool p1reachHiScores;

	// User settings, read from PlayerPrefs by LoadUserData.
	[HideInInspector]
	public SystemLanguage langue;
	[HideInInspector]
	public int ScreenWidth;
	[HideInInspector]
	public int ScreenHeight;
	[HideInInspector]
	public bool FullScreen;
	[HideInInspector]
	public float MusicVolume;
	[HideInInspector]
	public float SoundEffectVolume;

	private const int NB_CHAPTERS = 9;

	// Slack on the end of a lock, so that 0.25 s is 15 frames at 60 fps despite float sums.
	private const float LOCK_END_SLACK = 0.0001f;

	// Menu key lock: keys are refused while lockStartTime < Time.time < lockEndTime. The start is
	// the time of the frame that called lockKeyPress, so the lock begins with the next frame.
	private float lockStartTime = -1f;
	private float lockEndTime = -1f;

	private bool soundSettingsApplied;

	void Awake () {

		// A later scene that brings its own GlobalDataManager: the one kept from earlier scenes
		// stays, and this one is hidden from GameObject.Find at once, then destroyed.
		if (AnotherGlobalDataManagerExists ()) {
			gameObject.SetActive (false);
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);

		InitActionSets ();
		InitHiScores ();
		LoadUserData ();
	}

	void Start () {
		// In case the SoundManager could not be found during Awake.
		if (!soundSettingsApplied) {
			ApplySoundSettings ();
		}
	}

	private bool AnotherGlobalDataManagerExists () {
		// Renamed for the lookup, so Find can only return another object with this name.
		string ownName = gameObject.name;
		gameObject.name = ownName + " (duplicate check)";
		GameObject other = GameObject.Find (ownName);
		gameObject.name = ownName;

		return other != null && other.GetComponent<GlobalDataManager> () != null;
	}

	/* ---------------------------------------------------------------- Input sets */

	private void InitActionSets () {
		player1Actions = LoadActionSet ("player1Actions", InitiateDefaultGamepadActionSet);
		player2Actions = LoadActionSet ("player2Actions", InitiateDefaultGamepadActionSet);
		player1ActionsKeyboard = LoadActionSet ("player1ActionsKeyboard", InitiateDefaultKeyboardP1ActionSet);
		player2ActionsKeyboard = LoadActionSet ("player2ActionsKeyboard", InitiateDefaultKeyboardP2ActionSet);
	}

	/// <summary>
	/// The default set, with the bindings saved under key in place of the defaults.
	/// </summary>
	private static BeatemUpActionSet LoadActionSet (string key, System.Func<BeatemUpActionSet> makeDefault) {
		BeatemUpActionSet actionSet = makeDefault ();

		if (PlayerPrefs.HasKey (key)) {
			actionSet.Load (PlayerPrefs.GetString (key));
		}

		return actionSet;
	}

	/// <summary>
	/// A new set with the default pad bindings, an empty Name and no Device (callers set it).
	/// Directions are on both the D-pad and the left stick; Enter is on the Command (Start)
	/// button, which the pause and press-start screens use.
	/// </summary>
	public static BeatemUpActionSet InitiateDefaultGamepadActionSet () {
		BeatemUpActionSet actionSet = new BeatemUpActionSet ();

		AddPadBinding (actionSet.PA_Punch, "Action3");
		AddPadBinding (actionSet.PA_Kick, "Action4");
		AddPadBinding (actionSet.PA_Jump, "Action1");
		AddPadBinding (actionSet.PA_Fury, "RightBumper");
		AddPadBinding (actionSet.PA_PickUp, "Action2");
		AddPadBinding (actionSet.PA_Enter, "Command");

		AddPadBinding (actionSet.PA_Left, "DPadLeft");
		AddPadBinding (actionSet.PA_Left, "LeftStickLeft");
		AddPadBinding (actionSet.PA_Right, "DPadRight");
		AddPadBinding (actionSet.PA_Right, "LeftStickRight");
		AddPadBinding (actionSet.PA_Up, "DPadUp");
		AddPadBinding (actionSet.PA_Up, "LeftStickUp");
		AddPadBinding (actionSet.PA_Down, "DPadDown");
		AddPadBinding (actionSet.PA_Down, "LeftStickDown");

		return actionSet;
	}

	/// <summary>
	/// Player 1: arrows, A S D F E, and Return for Enter. No key is shared with player 2, because
	/// the keyboard settings refuse a key that the other player's set already uses.
	/// </summary>
	private static BeatemUpActionSet InitiateDefaultKeyboardP1ActionSet () {
		return KeyboardActionSet ("keyboardP1", KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.E, KeyCode.Return,
			KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
	}

	/// <summary>
	/// Player 2: I J K L for directions, G H Space B N, and P for Enter.
	/// </summary>
	private static BeatemUpActionSet InitiateDefaultKeyboardP2ActionSet () {
		return KeyboardActionSet ("keyboardP2", KeyCode.G, KeyCode.H, KeyCode.Space, KeyCode.B, KeyCode.N, KeyCode.P,
			KeyCode.J, KeyCode.L, KeyCode.I, KeyCode.K);
	}

	/// <summary>
	/// A keyboard set with one key for each action, in the order the set creates its actions
	/// (Punch, Kick, Jump, Fury, PickUp, Enter, Left, Right, Up, Down).
	/// </summary>
	private static BeatemUpActionSet KeyboardActionSet (string name, params KeyCode[] keys) {
		BeatemUpActionSet actionSet = new BeatemUpActionSet ();
		actionSet.Name = name;

		for (int i = 0; i < keys.Length; i++) {
			actionSet.Actions [i].AddDefaultBinding (new KeyBindingSource (keys [i]));
		}

		return actionSet;
	}

	private static void AddPadBinding (PlayerAction action, string control) {
		action.AddDefaultBinding (new DeviceBindingSource (control));
	}

	/// <summary>
	/// Swaps player 1's and player 2's gamepad sets and keyboard sets; a second call swaps them
	/// back. Used when player 1 got game over first and the saved players were swapped.
	/// </summary>
	public void ReversePlayersControls () {
		BeatemUpActionSet tmp = player1Actions;
		player1Actions = player2Actions;
		player2Actions = tmp;

		tmp = player1ActionsKeyboard;
		player1ActionsKeyboard = player2ActionsKeyboard;
		player2ActionsKeyboard = tmp;
	}

	/* ---------------------------------------------------------------- Menu key lock */

	/// <summary>
	/// False while a lock from lockKeyPress runs. In the frame that called lockKeyPress it keeps
	/// the value it had before the call (VideoSettings locks, then checks it again to step the
	/// resolution).
	/// </summary>
	public bool canPressKey {
		get { return !IsLockedAt (Time.time); }
	}

	/// <summary>
	/// Refuses menu keys from the next frame until the given time has passed. A lock that is
	/// already running, or was asked earlier in this frame, keeps the later of the two ends.
	/// </summary>
	public void lockKeyPress (float seconds) {
		float now = Time.time;
		float end = now + seconds;

		if (IsLockedAt (now) || lockStartTime == now) {
			lockEndTime = Mathf.Max (lockEndTime, end);
		} else {
			lockStartTime = now;
			lockEndTime = end;
		}
	}

	private bool IsLockedAt (float time) {
		return lockStartTime < time && time < lockEndTime - LOCK_END_SLACK;
	}

	/* ---------------------------------------------------------------- Player helpers (menus) */
	// Player's gamepad set or keyboard set, refused while the key lock runs.

	public bool player1KeyEnterWasPressed () {
		return canPressKey && (player1Actions.PA_Enter.WasPressed || player1ActionsKeyboard.PA_Enter.WasPressed);
	}

	public bool player1KeyPunchWasPressed () {
		return canPressKey && (player1Actions.PA_Punch.WasPressed || player1ActionsKeyboard.PA_Punch.WasPressed);
	}

	public bool player1KeyKickWasPressed () {
		return canPressKey && (player1Actions.PA_Kick.WasPressed || player1ActionsKeyboard.PA_Kick.WasPressed);
	}

	public bool player1KeyJumpWasPressed () {
		return canPressKey && (player1Actions.PA_Jump.WasPressed || player1ActionsKeyboard.PA_Jump.WasPressed);
	}

	public bool player1KeyPickUpWasPressed () {
		return canPressKey && (player1Actions.PA_PickUp.WasPressed || player1ActionsKeyboard.PA_PickUp.WasPressed);
	}

	public bool player1KeyEnterIsPressed () {
		return canPressKey && (player1Actions.PA_Enter.IsPressed || player1ActionsKeyboard.PA_Enter.IsPressed);
	}

	public bool player1KeyPunchIsPressed () {
		return canPressKey && (player1Actions.PA_Punch.IsPressed || player1ActionsKeyboard.PA_Punch.IsPressed);
	}

	public bool player1KeyKickIsPressed () {
		return canPressKey && (player1Actions.PA_Kick.IsPressed || player1ActionsKeyboard.PA_Kick.IsPressed);
	}

	public bool player1KeyPickUpIsPressed () {
		return canPressKey && (player1Actions.PA_PickUp.IsPressed || player1ActionsKeyboard.PA_PickUp.IsPressed);
	}

	// Directions are held when pushed at least 0.4, the threshold the menus use on the sets.

	public bool player1KeyLeftIsPressed () {
		return canPressKey && (player1Actions.PA_Left.Value >= 0.4f || player1ActionsKeyboard.PA_Left.Value >= 0.4f);
	}

	public bool player1KeyRightIsPressed () {
		return canPressKey && (player1Actions.PA_Right.Value >= 0.4f || player1ActionsKeyboard.PA_Right.Value >= 0.4f);
	}

	public bool player1KeyUpIsPressed () {
		return canPressKey && (player1Actions.PA_Up.Value >= 0.4f || player1ActionsKeyboard.PA_Up.Value >= 0.4f);
	}

	public bool player1KeyDownIsPressed () {
		return canPressKey && (player1Actions.PA_Down.Value >= 0.4f || player1ActionsKeyboard.PA_Down.Value >= 0.4f);
	}

	public bool player2KeyEnterWasPressed () {
		return canPressKey && (player2Actions.PA_Enter.WasPressed || player2ActionsKeyboard.PA_Enter.WasPressed);
	}

	public bool player2KeyPunchWasPressed () {
		return canPressKey && (player2Actions.PA_Punch.WasPressed || player2ActionsKeyboard.PA_Punch.WasPressed);
	}

	public bool player2KeyKickWasPressed () {
		return canPressKey && (player2Actions.PA_Kick.WasPressed || player2ActionsKeyboard.PA_Kick.WasPressed);
	}

	public bool player2KeyJumpWasPressed () {
		return canPressKey && (player2Actions.PA_Jump.WasPressed || player2ActionsKeyboard.PA_Jump.WasPressed);
	}

	public bool player2KeyPickUpWasPressed () {
		return canPressKey && (player2Actions.PA_PickUp.WasPressed || player2ActionsKeyboard.PA_PickUp.WasPressed);
	}

	/* ---------------------------------------------------------------- Per-set helpers (gameplay) */
	// The set given (a PlayableChar's playerActionSet) or the keyboard set of the same player,
	// without the key lock.

	public bool keyLeftIsPressed (BeatemUpActionSet actions) {
		return IsPressed (actions, s => s.PA_Left);
	}

	public bool keyRightIsPressed (BeatemUpActionSet actions) {
		return IsPressed (actions, s => s.PA_Right);
	}

	public bool keyUpIsPressed (BeatemUpActionSet actions) {
		return IsPressed (actions, s => s.PA_Up);
	}

	public bool keyDownIsPressed (BeatemUpActionSet actions) {
		return IsPressed (actions, s => s.PA_Down);
	}

	public bool keyLeftWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Left);
	}

	public bool keyRightWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Right);
	}

	public bool keyPunchWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Punch);
	}

	public bool keyKickWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Kick);
	}

	public bool keyJumpWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Jump);
	}

	public bool keyPickUpWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_PickUp);
	}

	public bool keyFuryWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Fury);
	}

	public bool keyEnterWasPressed (BeatemUpActionSet actions) {
		return WasPressed (actions, s => s.PA_Enter);
	}

	public bool keyKickWasReleased (BeatemUpActionSet actions) {
		BeatemUpActionSet keyboard = KeyboardSetOf (actions);
		return (actions != null && actions.PA_Kick.WasReleased) || (keyboard != null && keyboard.PA_Kick.WasReleased);
	}

	private bool IsPressed (BeatemUpActionSet actions, System.Func<BeatemUpActionSet, PlayerAction> action) {
		BeatemUpActionSet keyboard = KeyboardSetOf (actions);
		return (actions != null && action (actions).IsPressed) || (keyboard != null && action (keyboard).IsPressed);
	}

	private bool WasPressed (BeatemUpActionSet actions, System.Func<BeatemUpActionSet, PlayerAction> action) {
		BeatemUpActionSet keyboard = KeyboardSetOf (actions);
		return (actions != null && action (actions).WasPressed) || (keyboard != null && action (keyboard).WasPressed);
	}

	/// <summary>
	/// The keyboard set that goes with a player's gamepad set; null for any other set.
	/// </summary>
	private BeatemUpActionSet KeyboardSetOf (BeatemUpActionSet actions) {
		if (actions == null) {
			return null;
		}
		if (actions == player1Actions) {
			return player1ActionsKeyboard;
		}
		if (actions == player2Actions) {
			return player2ActionsKeyboard;
		}
		return null;
	}

	/* ---------------------------------------------------------------- Save data */

	/// <summary>
	/// Stores the players' state in the running save and records the active scene to resume in;
	/// both reach PlayerPrefs only when shouldSaveData is true.
	/// </summary>
	public void SaveUserData () {
		if (currentSaveData == null) {
			Debug.Log ("SaveUserData: no save data to save");
			return;
		}

		currentSaveData.SaveDataFromGame (GameObject.Find ("player1_wrapper"), GameObject.Find ("player2_wrapper"), shouldSaveData);
		currentSaveData.SaveLevel (SceneManager.GetActiveScene ().name, shouldSaveData);
	}

	/// <summary>
	/// Reads the user settings again (language, resolution, full screen, volumes and mute) and
	/// applies them. The running save, currentSaveData, is left as it is.
	/// </summary>
	public void LoadUserData () {

		if (PlayerPrefs.HasKey ("Language")) {
			langue = (SystemLanguage)PlayerPrefs.GetInt ("Language");
		} else {
			langue = Application.systemLanguage;
		}

		ScreenWidth = PlayerPrefs.HasKey ("ScreenWidth") ? PlayerPrefs.GetInt ("ScreenWidth") : Screen.width;
		ScreenHeight = PlayerPrefs.HasKey ("ScreenHeight") ? PlayerPrefs.GetInt ("ScreenHeight") : Screen.height;
		FullScreen = PlayerPrefs.HasKey ("FullScreen") ? PlayerPrefs.GetInt ("FullScreen") != 0 : Screen.fullScreen;

		// Without saved values these are the current screen's, so nothing changes.
		if (ScreenWidth > 0 && ScreenHeight > 0
			&& (ScreenWidth != Screen.width || ScreenHeight != Screen.height || FullScreen != Screen.fullScreen)) {
			Screen.SetResolution (ScreenWidth, ScreenHeight, FullScreen);
		}

		ApplySoundSettings ();
	}

	/// <summary>
	/// Saved volumes and mute go into the SoundManager's two AudioSources, which the audio panels
	/// read. Without a saved value a source keeps its own.
	/// </summary>
	private void ApplySoundSettings () {
		AudioSource music = FindAudioSource ("SoundManager/Musique");
		AudioSource soundEffect = FindAudioSource ("SoundManager/SoundEffect");

		MusicVolume = PlayerPrefs.HasKey ("MusicVolume") ? PlayerPrefs.GetFloat ("MusicVolume") : (music != null ? music.volume : 1f);
		SoundEffectVolume = PlayerPrefs.HasKey ("SoundEffectVolume") ? PlayerPrefs.GetFloat ("SoundEffectVolume") : (soundEffect != null ? soundEffect.volume : 1f);

		if (music != null) {
			music.volume = MusicVolume;
		}
		if (soundEffect != null) {
			soundEffect.volume = SoundEffectVolume;
		}

		// One setting mutes music and effects alike.
		if (PlayerPrefs.HasKey ("SoundMuted")) {
			bool muted = PlayerPrefs.GetInt ("SoundMuted") != 0;
			if (music != null) {
				music.mute = muted;
			}
			if (soundEffect != null) {
				soundEffect.mute = muted;
			}
		}

		soundSettingsApplied = music != null && soundEffect != null;
	}

	private static AudioSource FindAudioSource (string path) {
		GameObject go = GameObject.Find (path);
		return go != null ? go.GetComponent<AudioSource> () : null;
	}

	/* ---------------------------------------------------------------- Hi-scores */

	private void InitHiScores () {
		// Random default rows, replaced by the saved table when there is one.
		campaignHiScores = new HiScores ();
		campaignHiScores.InitDefaultCampaignHiScores ();
		campaignHiScores.LoadCampaignHiScores ();

		chaptersHiScores = new HiScores[NB_CHAPTERS];
		for (int i = 0; i < NB_CHAPTERS; i++) {
			chaptersHiScores [i] = new HiScores ();
			chaptersHiScores [i].InitDefaultChapterHiScores ();
			chaptersHiScores [i].LoadChapterHiScores (i + 1);
		}
	}

	/// <summary>
	/// Whether player 1 (true) or player 2 (false) enters the hi-score table of the running game:
	/// the chapter's table in champion and relax modes, the campaign table otherwise. The player's
	/// score_max must be above 0 and at least the 15th row. When it is, p1reachHiScores tells
	/// which player it was.
	/// </summary>
	public bool checkIfHiScoreIsReached (bool player1) {
		if (currentSaveData == null) {
			return false;
		}

		int score = player1 ? currentSaveData.P1_score_max : currentSaveData.P2_score_max;

		HiScores table;
		if (currentSaveData.Name == "modeChampion") {
			table = chaptersHiScores [ChapterIndex (modeChampionCurrentChapter)];
		} else if (currentSaveData.Name == "modeRelax") {
			table = chaptersHiScores [ChapterIndex (modeRelaxCurrentChapter)];
		} else {
			table = campaignHiScores;
		}

		table.OrderTab ();
		bool reached = score > 0 && score >= table.hiScoresTab [14].score;

		if (reached) {
			p1reachHiScores = player1;
		}

		return reached;
	}

	// Chapter 0 means none chosen yet; the menus show it as chapter 1.
	private static int ChapterIndex (int chapter) {
		return Mathf.Min (Mathf.Max (chapter, 1), NB_CHAPTERS) - 1;
	}
}
