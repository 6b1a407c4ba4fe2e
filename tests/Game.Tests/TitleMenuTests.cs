/*
 * TitleScene builds the home scene in code, and TitleMenuTests drives it with keyboard and pad
 * input through EngineHost frames. The tests check which panel is active, the highlighted row, the
 * texts from LangRecords, the save data and the active scene. Tap, PadPress and OpenMenu follow
 * each input with a 0.3 s run. That run carries the menus past their key lock, so the next input
 * is accepted. Hold instead counts frames, to test the repeat pace itself.
 */
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// The "home" scene as the title and menu classes find it: the Main
// Camera with CameraHome, and one canvas whose children are, in order, the main menu (0), the
// option panels (1-6, not used here), NewGameUI (7), AlerteEraseGame (8) and the press-start text.
public class TitleScene
{
    /// <summary>
    /// The scene CameraHome loads after a new campaign; the tests compare the active scene name to
    /// it.
    /// </summary>
    public const string NextLevel = "charSelect";

    public GlobalDataManager Global;
    public LangRecords Lang;
    public CameraHome Home;
    public GameObject PressStart, Menu, NewGame, Alert, Ground2;
    public Text PressStartText, ArcadeSelect, Lives, Continues, AlertText;
    public RectTransform AlertFocus;
    public Text[] Labels;   // the labels of Lang 78-86, in that order
    public Text[] Rows;     // the menu rows, in arrowPos order

    public static TitleScene LayOut()
    {
        var s = new TitleScene();
        // An existing GlobalDataManager is reused, so a second LayOut in one test, as after the
        // credits, keeps the same globals.
        GameObject global = GameObject.Find("GlobalDataManager");
        if (global == null)
        {
            global = FirstScene.LayOutGlobals();
        }
        s.Global = global.GetComponent<GlobalDataManager>();
        s.Lang = global.GetComponent<LangRecords>();

        // The camera starts inactive, so CameraHome's fields are all set before it wakes when
        // activated further down.
        GameObject cam = MainCamera(false);
        s.Home = cam.AddComponent<CameraHome>();
        s.Ground2 = new GameObject("ground2");
        s.Ground2.AddComponent<ScrollVerticalMainMenu>().scrollSpeedY = -2f;   // the menu scrolls up, 2 units/s
        s.Home.ground2 = s.Ground2;
        s.Home.nextLevelName = NextLevel;
        s.Home.homeMusic = new AudioClip { name = "home" };
        s.Home.spotOff = new AudioClip { name = "spotOff", length = 1f };
        s.Home.charaSelectMusic = new AudioClip { name = "charaSelect" };
        s.Home.scrollingGameObjects = new[] { s.Ground2 };
        cam.SetActive(true);

        Transform canvas = new GameObject("Canvas").transform;

        s.Menu = New("HomeMainMenu", canvas, false);
        HomeMainMenu menu = s.Menu.AddComponent<HomeMainMenu>();
        s.Labels = new Text[9];
        for (int i = 0; i < 9; i++)
        {
            s.Labels[i] = NewText(s.Menu.transform, "");
        }
        s.ArcadeSelect = NewText(s.Menu.transform, "");
        Text credits = NewText(s.Menu.transform, "CREDITS");
        menu.arcadeModeTitle = s.Labels[0].gameObject;
        menu.relaxMode = s.Labels[1].gameObject;
        menu.championMode = s.Labels[2].gameObject;
        menu.hiScore = s.Labels[3].gameObject;
        menu.optionsTitle = s.Labels[4].gameObject;
        menu.optionsVideo = s.Labels[5].gameObject;
        menu.optionsAudio = s.Labels[6].gameObject;
        menu.optionsControls = s.Labels[7].gameObject;
        menu.exit = s.Labels[8].gameObject;
        menu.arcadeModeSelect = s.ArcadeSelect.gameObject;
        menu.credits = credits.gameObject;
        menu.helpBox = New("helpBox", s.Menu.transform, false);
        menu.arcadeHelp = New("arcadeHelp", s.Menu.transform, false);
        menu.relaxHelp = New("relaxHelp", s.Menu.transform, false);
        menu.championHelp = New("championHelp", s.Menu.transform, false);
        // Labels[0] and Labels[4] are titles, not rows, so row 4 is Labels[5]. Up from row 0 wraps
        // to row 7. Credits, row 8, is reached by a right step from row 3.
        s.Rows = new[] { s.ArcadeSelect, s.Labels[1], s.Labels[2], s.Labels[3], s.Labels[5], s.Labels[6], s.Labels[7], s.Labels[8], credits };

        // These empty panels only fill the canvas slots between the main menu and NewGameUI.
        for (int i = 1; i <= 6; i++)
        {
            New("panel" + i, canvas, false);
        }

        s.NewGame = New("NewGameUI", canvas, false);
        NewGameUI newGame = s.NewGame.AddComponent<NewGameUI>();
        Transform n = s.NewGame.transform;
        newGame.titleGO = NewText(n, "").gameObject;
        newGame.lifesTitleGO = NewText(n, "").gameObject;
        newGame.continuesTitleGO = NewText(n, "").gameObject;
        newGame.startGO = NewText(n, "").gameObject;
        newGame.backGO = NewText(n, "").gameObject;
        // These start texts match the defaults of 5 lives and 3 continues, which a confirm with no
        // change saves.
        s.Lives = NewText(n, "< 5 >");
        s.Continues = NewText(n, "< 3 >");
        newGame.lifesInputGO = s.Lives.gameObject;
        newGame.continuesInputGO = s.Continues.gameObject;
        newGame.cadreInput = Cadre(n).gameObject;
        newGame.cadreBtn = Cadre(n).gameObject;

        s.Alert = New("AlerteEraseGame", canvas, false);
        AlerteEraseGame alert = s.Alert.AddComponent<AlerteEraseGame>();
        s.AlertText = NewText(s.Alert.transform, "");
        alert.txtGO = s.AlertText.gameObject;
        alert.yesGO = NewText(s.Alert.transform, "").gameObject;
        alert.noGO = NewText(s.Alert.transform, "").gameObject;
        // Kept so tests read its x: 65 on the first alert button, 272 after a right step.
        s.AlertFocus = Cadre(s.Alert.transform);
        alert.cadreBtn = s.AlertFocus.gameObject;

        // PressStart is built inactive and switched on last, so its components wake only after all
        // three are attached and the rest of the canvas exists.
        s.PressStart = New("PressStart", canvas, false);
        s.PressStartText = s.PressStart.AddComponent<Text>();
        s.PressStart.AddComponent<PressStartAutoTranslation>();
        s.PressStart.AddComponent<HomePressStart>();
        s.PressStart.SetActive(true);
        return s;
    }

    // The layout, then player 1's keyboard confirm on the press-start screen.
    public static TitleScene OpenMenu()
    {
        TitleScene s = LayOut();
        // A keyboard confirm, then a wait past the lock so the test's first input is accepted.
        Press(KeyCode.Return);
        TitleMenuTests.Wait();
        return s;
    }

    // The highlighted row (red), or -1.
    public int Row()
    {
        // Any colour but white counts as highlighted, and the first such row wins.
        return System.Array.FindIndex(Rows, t => t.color != Color.white);
    }

    static Text NewText(Transform parent, string text)
    {
        Text t = New("text", parent).AddComponent<Text>();
        t.text = text;
        // Every text starts white, so Row sees no highlight until a menu colours one.
        t.color = Color.white;
        return t;
    }

    static RectTransform Cadre(Transform parent) => Ui<Image>("cadre", parent).GetComponent<RectTransform>();
}

public class TitleMenuTests : EngineTest
{
    // Past the menus' key lock (0.25 s).
    internal static void Wait()
    {
        // 0.3 s is longer than the 0.25 s lock.
        Run(0.3f);
    }

    static void Tap(KeyCode key)
    {
        Press(key);
        Wait();
    }

    static void PadPress(int pad, string control)
    {
        PressPad(control, 1, pad);
        Wait();
    }

    static void Hold(KeyCode key, int frames)
    {
        // The key stays down for the given number of frames, then is released; at the lock pace 15
        // frames make 0.25 s.
        EngineHost.SetKey(key, true);
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Frame();
        }
        EngineHost.SetKey(key, false);
    }

    [Fact]
    public void PressStartOnAPadMakesItPlayer1PadAndOpensTheMenu()
    {
        EngineHost.ConnectPad(0, "Pad A");
        EngineHost.ConnectPad(1, "Pad B");
        TitleScene s = TitleScene.LayOut();
        Run(0.1f);
        Assert.Equal(s.Lang.GetLine(110), s.PressStartText.text);
        Assert.False(s.Menu.activeSelf);

        // Pad 1's press both closes press-start and binds that pad to player 1.
        PadPress(1, "Action2");
        Assert.False(s.PressStart.activeSelf);
        Assert.True(s.Menu.activeSelf);
        Assert.Same(InputManager.Devices[1], s.Global.player1Actions.Device);

        // The menu now follows that pad, not the other one.
        PadPress(0, "DPadDown");
        // Pad 0 is now ignored, so the row stays 0.
        Assert.Equal(0, s.Row());
        PadPress(1, "DPadDown");
        Assert.Equal(1, s.Row());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PressStartByKeyboardKeepsThePadAndIsSkippedWithAGameInMemory()
    {
        EngineHost.ConnectPad(0, "Pad A");
        TitleScene s = TitleScene.LayOut();
        Run(0.1f);
        Press(KeyCode.Return);
        Assert.False(s.PressStart.activeSelf);
        Assert.True(s.Menu.activeSelf);
        // A keyboard start binds no pad, even with one connected.
        Assert.Null(s.Global.player1Actions.Device);

        // A second confirm inside the key lock is refused: the menu stays, no new game starts.
        Run(0.1f);
        Press(KeyCode.Return);
        Assert.True(s.Menu.activeSelf);
        Assert.False(s.NewGame.activeSelf);
        Assert.Null(s.Global.currentSaveData);
        // After the wait, the same key opens NewGameUI.
        Wait();
        Press(KeyCode.Return);
        Assert.True(s.NewGame.activeSelf);
        Assert.Empty(EngineHost.Exceptions);

        EngineHost.Reset();
        s = TitleScene.LayOut();
        // With a save already in memory, one frame is enough to skip press-start and show the
        // menu.
        s.Global.currentSaveData = new SaveData("Campagne1Player", 1);
        EngineHost.Frame();
        Assert.False(s.PressStart.activeSelf);
        Assert.True(s.Menu.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MainMenuStepsOncePerPressAndRepeatsHeldKeysAtTheLockPace()
    {
        TitleScene s = TitleScene.OpenMenu();
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(s.Lang.GetLine(78 + i), s.Labels[i].text);
        }
        // No campaign save: the arcade row offers only the two new games.
        Assert.Equal(s.Lang.GetLine(89), s.ArcadeSelect.text);
        // A right step swaps between the two choices and wraps back after the second.
        Tap(KeyCode.RightArrow);
        Assert.Equal(s.Lang.GetLine(90), s.ArcadeSelect.text);
        Tap(KeyCode.RightArrow);
        Assert.Equal(s.Lang.GetLine(89), s.ArcadeSelect.text);

        Assert.Equal(0, s.Row());
        Tap(KeyCode.DownArrow);
        Assert.Equal(1, s.Row());
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        Assert.Equal(7, s.Row());
        Tap(KeyCode.DownArrow);
        Assert.Equal(0, s.Row());

        // Held down: one step at once, then one each 0.25 s (15 frames).
        Hold(KeyCode.DownArrow, 15);
        Assert.Equal(1, s.Row());
        Hold(KeyCode.DownArrow, 1);
        Assert.Equal(2, s.Row());
        Hold(KeyCode.DownArrow, 15);
        Assert.Equal(3, s.Row());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewCampaignTakesLivesAndContinuesThenActivatesTheHeldSceneAfterTheScroll()
    {
        TitleScene s = TitleScene.OpenMenu();
        // Confirming on row 0 creates a one-player campaign save at once.
        Tap(KeyCode.Return);
        Assert.False(s.Menu.activeSelf);
        Assert.True(s.NewGame.activeSelf);
        SaveData save = s.Global.currentSaveData;
        Assert.Equal("Campagne1Player", save.Name);
        Assert.Equal(1, save.Nb_players);

        // Focus opens on Start: up twice to lives, held right stops at 9; held left on continues stops at 0.
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        // 120 frames (2 s at the lock pace) is well past the steps needed, so lives saturate at 9.
        Hold(KeyCode.RightArrow, 120);
        Assert.Equal("< 9 >", s.Lives.text);
        // The wait lets the lock lapse after the release, so the next tap counts.
        Wait();
        Tap(KeyCode.DownArrow);
        Hold(KeyCode.LeftArrow, 120);
        Assert.Equal("< 0 >", s.Continues.text);
        Wait();
        // Down to Start and confirm; no wait follows, since the next checks need none.
        Tap(KeyCode.DownArrow);
        Press(KeyCode.Return);

        Assert.False(s.NewGame.activeSelf);
        Assert.False(s.Alert.activeSelf);
        Assert.Equal(9, save.P1_lifes);
        // Lives per continue take the chosen lives.
        Assert.Equal(9, save.P1_lifesPerContinue);
        Assert.Equal(0, save.P1_continues);
        Assert.True(s.Global.shouldSaveData);
        Assert.Same(s.Home.charaSelectMusic, s.Home.musiqueAudioSource.clip);

        // At 1.4 s the scroll has brought ground2 to y 0, but the next scene is not active yet.
        Run(1.4f);
        Assert.Equal(0f, s.Ground2.transform.localPosition.y);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        // By 2.6 s the held scene is active, and the same save object is the current game.
        Run(1.2f);
        Assert.Equal(TitleScene.NextLevel, SceneManager.GetActiveScene().name);
        Assert.Same(save, GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>().currentSaveData);
        // No PlayerPrefs entry yet: the save is only flagged through shouldSaveData.
        Assert.False(PlayerPrefs.HasKey("Campagne1Player"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewCampaignOverASaveAsksFirstAndNoGoesBack()
    {
        var old = new SaveData("Campagne1Player", 1);
        old.SetLifesAndContinues(2, 1);
        old.SaveLevel("level4_1");
        // The stored JSON of the old save is kept to prove that answering no leaves it unchanged.
        string oldJson = PlayerPrefs.GetString("Campagne1Player");

        TitleScene s = TitleScene.OpenMenu();
        Tap(KeyCode.RightArrow);
        Assert.Equal(s.Lang.GetLine(89), s.ArcadeSelect.text);
        Tap(KeyCode.Return);
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        // Lives go from 5 to 4; then two down steps reach Start. Because a campaign save exists,
        // Start opens the alert.
        Tap(KeyCode.LeftArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.Return);
        Assert.False(s.NewGame.activeSelf);
        Assert.True(s.Alert.activeSelf);
        Assert.Equal(s.Lang.GetLine(153) + s.Lang.GetLine(151) + s.Lang.GetLine(154), s.AlertText.text);
        // Focus starts on the button at x 65; confirming there closes the alert and returns to the
        // menu.
        Assert.Equal(65f, s.AlertFocus.localPosition.x);

        Tap(KeyCode.Return);
        Assert.False(s.Alert.activeSelf);
        Assert.True(s.Menu.activeSelf);
        Assert.Equal(oldJson, PlayerPrefs.GetString("Campagne1Player"));

        Tap(KeyCode.Return);
        Assert.True(s.NewGame.activeSelf);
        // Reopening resets lives to 5, not the 4 chosen before.
        Assert.Equal("< 5 >", s.Lives.text);
        Tap(KeyCode.Return);
        Assert.True(s.Alert.activeSelf);
        Tap(KeyCode.RightArrow);
        // The right step moves focus to the button at x 272; confirming it starts the game.
        Assert.Equal(272f, s.AlertFocus.localPosition.x);
        Press(KeyCode.Return);
        Assert.False(s.Alert.activeSelf);
        Run(3f);
        Assert.Equal(TitleScene.NextLevel, SceneManager.GetActiveScene().name);
        // The reopened defaults of 5 lives and 3 continues are what gets saved.
        Assert.Equal(5, s.Global.currentSaveData.P1_lifes);
        Assert.Equal(3, s.Global.currentSaveData.P1_continues);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ContinueMakesTheSavedCampaignTheGameAndLoadsItsScene()
    {
        var solo = new SaveData("Campagne1Player", 1);
        solo.SaveLevel("level2_1");
        var coop = new SaveData("Campagne2Player", 2);
        // The two-player save has models 3 and 1, 7 lives and 4 continues, which the loaded game
        // must carry.
        coop.SetModels(3, 1);
        coop.SetLifesAndContinues(7, 4);
        coop.SaveLevel("level5_3");

        TitleScene s = TitleScene.OpenMenu();
        Assert.Equal(s.Lang.GetLine(87), s.ArcadeSelect.text);
        Tap(KeyCode.RightArrow);
        Assert.Equal(s.Lang.GetLine(88), s.ArcadeSelect.text);
        // Confirming loads the two-player save's scene at once, with no scroll wait.
        Press(KeyCode.Return);

        Assert.Equal("level5_3", SceneManager.GetActiveScene().name);
        SaveData game = s.Global.currentSaveData;
        Assert.Equal("Campagne2Player", game.Name);
        Assert.Equal(2, game.Nb_players);
        Assert.Equal(3, game.P1_model);
        Assert.Equal(7, game.P2_lifes);
        Assert.Equal(4, game.P2_continues);
        Assert.True(s.Global.shouldSaveData);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CreditsReturnHomeOnAConfirmAndExitQuits()
    {
        TitleScene s = TitleScene.OpenMenu();
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.DownArrow);
        // Three down steps reach row 3, and a right step jumps to credits at row 8.
        Tap(KeyCode.RightArrow);
        Assert.Equal(8, s.Row());
        Press(KeyCode.Return);
        Assert.Equal("credits", SceneManager.GetActiveScene().name);

        var go = new GameObject("Credits");
        // Built inactive, so the music field is set before Credits wakes.
        go.SetActive(false);
        Credits credits = go.AddComponent<Credits>();
        credits.musique = new AudioClip { name = "credits" };
        go.SetActive(true);
        Wait();
        // The credits clip plays on the same audio source the home camera uses.
        Assert.Same(credits.musique, s.Home.musiqueAudioSource.clip);
        Press(KeyCode.Return);
        // A confirm in the credits returns to the home scene.
        Assert.Equal("home", SceneManager.GetActiveScene().name);

        s = TitleScene.OpenMenu();
        // Up from row 0 wraps to exit at row 7, and confirming there requests quit.
        Tap(KeyCode.UpArrow);
        Assert.Equal(7, s.Row());
        Assert.False(EngineHost.QuitRequested);
        Press(KeyCode.Return);
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Exceptions);
    }
}
