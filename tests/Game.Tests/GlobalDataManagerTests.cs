/*
 * Tests of the globals object that FirstScene lays out. They cover the title screen's video panel
 * driven by key presses, settings and keyboard bindings read back from PlayerPrefs at start, the
 * hi-score threshold check, and the single copy of the globals that survives scene loads. Each
 * test builds its objects with the SceneParts helpers and moves time on with EngineHost frames.
 * PlayerPrefs values written before Globals() is called are the ones the globals read at start.
 * Every test ends by asserting that EngineHost recorded no exception.
 */
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

public class GlobalDataManagerTests : EngineTest
{
    /// <summary>
    /// Zero trailing frames: the key is down for one frame and released, and no further frame runs,
    /// so the lock timing in the video test counts from the press frame itself.
    /// </summary>
    static void Press(KeyCode key) => SceneParts.Press(key, 0);

    // The title screen's video panel: its rows read player 1 through the helpers and lock after each press.
    static VideoSettingsHome LayOutVideoPanel()
    {
        // The panel stays inactive while its fields are assigned, so the component's start-up code
        // waits until it is activated at the end with every reference set.
        GameObject panel = new GameObject("videoSettings");
        panel.SetActive(false);
        VideoSettingsHome video = panel.AddComponent<VideoSettingsHome>();
        // Image children get a RectTransform and Image through Ui; text children get a plain
        // object with a Text, which the resolution row's label is read from.
        GameObject Child(string name, bool image) => image ? Ui<Image>(name, panel.transform) : New(name, panel.transform).AddComponent<Text>().gameObject;
        video.configSettingsGO = Child("config", false);
        video.languageGO = Child("language", false);
        video.resolutionGO = Child("resolution", false);
        video.languageInputGO = Child("languageInput", false);
        video.resolutionInputGO = Child("resolutionInput", false);
        video.windowedGO = Child("windowed", false);
        video.applyGO = Child("apply", false);
        video.backGO = Child("back", false);
        video.checkBoxOffGO = Child("checkBoxOff", true);
        video.checkBoxOnGO = Child("checkBoxOn", true);
        video.cadreInput = Child("cadreInput", true);
        video.cadreBtn = Child("cadreBtn", true);
        panel.SetActive(true);
        return video;
    }

    [Fact]
    public void VideoPanelStepsResolutionOncePerLockAndAppliesIt()
    {
        GlobalDataManager globals = Globals();
        VideoSettingsHome video = LayOutVideoPanel();
        Text resolution = video.resolutionInputGO.GetComponent<Text>();
        // One frame lets the panel's start-up code run before any key is pressed.
        EngineHost.Frame();

        // Down moves the input frame to the next row; the test expects the frame's local y to be
        // 85 after it.
        Press(KeyCode.DownArrow);
        Assert.Equal(85f, video.cadreInput.transform.localPosition.y);

        // Held Right: refused the frame after the Down press's lock and until 0.25 s have passed.
        EngineHost.SetKey(KeyCode.RightArrow, true);
        // 0.2 s is 12 frames, all inside the lock, so the resolution text keeps its first value
        // and player 1's Right helper reports no press.
        Run(0.2f);
        Assert.Equal("< 1920x1080 >", resolution.text);
        Assert.False(globals.player1KeyRightIsPressed());
        // Let through: the row locks, then its same-frame check still passes and steps the list.
        Run(0.05f);
        // 0.05 s adds 3 frames, 15 in all, which reaches 0.25 s; one step moves the list from
        // 1920x1080 to 1280x720.
        Assert.Equal("< 1280x720 >", resolution.text);
        EngineHost.SetKey(KeyCode.RightArrow, false);
        // Right is released and the lock is left to run out before the next press.
        Run(0.3f);

        // Each Down is followed by 0.3 s so the lock is clear; Return then applies the chosen
        // resolution.
        Press(KeyCode.DownArrow);
        Run(0.3f);
        Press(KeyCode.DownArrow);
        Run(0.3f);
        Press(KeyCode.Return);
        // The applied width and height reach PlayerPrefs, Screen and the globals' ScreenWidth.
        Assert.Equal(1280, PlayerPrefs.GetInt("ScreenWidth"));
        Assert.Equal(720, Screen.height);
        Assert.Equal(1280, globals.ScreenWidth);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SettingsAndBindingsAreReadBackFromPlayerPrefsAtStart()
    {
        // Everything is written before the globals are laid out, so these are the values they read
        // at start.
        PlayerPrefs.SetInt("Language", (int)SystemLanguage.German);
        PlayerPrefs.SetFloat("MusicVolume", 0.3f);
        PlayerPrefs.SetFloat("SoundEffectVolume", 0.6f);
        PlayerPrefs.SetInt("SoundMuted", 1);
        PlayerPrefs.SetInt("ScreenWidth", 1600);
        PlayerPrefs.SetInt("ScreenHeight", 900);
        PlayerPrefs.SetInt("FullScreen", 0);
        // A saved keyboard set with Punch rebound to Q.
        BeatemUpActionSet rebound = new BeatemUpActionSet();
        rebound.PA_Punch.AddDefaultBinding(new KeyBindingSource(KeyCode.Q));
        PlayerPrefs.SetString("player1ActionsKeyboard", rebound.Save());

        GlobalDataManager globals = Globals();
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        AudioSource effects = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();

        Assert.Equal(SystemLanguage.German, globals.langue);
        Assert.Equal("Zurück", globals.GetComponent<LangRecords>().GetLine(102));
        Assert.Equal((0.3f, 0.6f, true, true), (music.volume, effects.volume, music.mute, effects.mute));
        Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));

        Press(KeyCode.Q);
        Assert.True(globals.player1KeyPunchWasPressed());
        // A frame between presses clears the was-pressed edge of Q; A then does not count as
        // player 1's Punch under the loaded set.
        EngineHost.Frame();
        Press(KeyCode.A);
        Assert.False(globals.player1KeyPunchWasPressed());

        // Player 1 got game over first: the two players' sets swap, and swap back.
        globals.ReversePlayersControls();
        Press(KeyCode.Q);
        Assert.True(globals.player2KeyPunchWasPressed());
        Assert.False(globals.player1KeyPunchWasPressed());
        globals.ReversePlayersControls();
        // Again a frame clears the previous edge before Q is checked on player 1's side once more.
        EngineHost.Frame();
        Press(KeyCode.Q);
        Assert.True(globals.player1KeyPunchWasPressed());
        // Swapping back leaves player 2 with the set named "keyboardP2".
        Assert.Equal("keyboardP2", globals.player2ActionsKeyboard.Name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HiScoreIsReachedFromTheFifteenthRowOfTheModesTable()
    {
        // A saved chapter 3 table, lowest row 5000.
        HiScores saved = new HiScores();
        // Rows run from 5000 at index 0 up to 5000 + 1000 × 14 = 19000 at index 14.
        for (int i = 0; i < 15; i++)
        {
            saved.hiScoresTab[i].score = 5000 + 1000 * i;
        }
        saved.SaveHiScores("Chapter3HiScores");
        GlobalDataManager globals = Globals();

        // The boolean argument picks the player: true checks P1_score_max and false checks
        // P2_score_max. A score equal to the lowest row, 5000, counts as reached, while 4999 does
        // not.
        globals.currentSaveData = new SaveData("modeChampion", 2);
        globals.modeChampionCurrentChapter = 3;
        globals.currentSaveData.P1_score_max = 5000;
        globals.currentSaveData.P2_score_max = 4999;
        Assert.False(globals.checkIfHiScoreIsReached(false));
        Assert.True(globals.checkIfHiScoreIsReached(true));
        Assert.True(globals.p1reachHiScores);
        // Chapter 3 sits at index 2. The check leaves the table unchanged, so its top row is still
        // 19000.
        Assert.Equal(19000, globals.chaptersHiScores[2].hiScoresTab[0].score);

        // The campaign's default table: its lowest row is the threshold.
        globals.currentSaveData = new SaveData("Campagne2Player", 2);
        // The threshold is taken from the loaded default campaign table, so the test does not
        // depend on its values.
        int threshold = globals.campaignHiScores.hiScoresTab.Min(row => row.score);
        globals.currentSaveData.P1_score_max = threshold - 1;
        globals.currentSaveData.P2_score_max = threshold;
        Assert.False(globals.checkIfHiScoreIsReached(true));
        Assert.True(globals.checkIfHiScoreIsReached(false));
        Assert.False(globals.p1reachHiScores);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheFirstGlobalsSurviveSceneLoadsAndALaterSceneCopyIsRemoved()
    {
        GlobalDataManager globals = Globals();
        globals.modeChampionCurrentChapter = 4;
        // The load takes effect on the next frame.
        SceneManager.LoadScene("home");
        EngineHost.Frame();
        Assert.Equal("home", SceneManager.GetActiveScene().name);

        // A second globals object, laid out as a later scene would, while the first still exists.
        GameObject second = FirstScene.LayOutGlobals();
        Assert.Same(globals, GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>());
        EngineHost.Frame();
        // After a frame the second copy is destroyed, and Unity's overloaded == reports it as
        // null.
        Assert.True(second == null);
        Assert.Equal(4, GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>().modeChampionCurrentChapter);
        Assert.Empty(EngineHost.Exceptions);
    }
}
