/*
 * Drives the campaign menus frame by frame on a simulated engine host and asserts on texts, active
 * objects, save data and the active scene name. Each test lays its scene out by hand with the
 * CampaignScene and EndingScene helpers, then steps time with Run, Frame, Press, Tap or TapPad.
 * The helpers configure components on inactive objects and activate them afterwards, so every
 * field is in place before the component's Awake runs. PausePanel stores the pause panel in the
 * static PauseText, and Pause walks it by child name, so Pause works only after Stage has run in
 * the same test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// Campaign menus: character select, chapter card, opening cutscene, pause, controller assignment.
public class CampaignMenusTests : EngineTest
{
    [Fact]
    public void ChapterCardShowsTranslatedNumberAndHeldConfirmFadesToNextScene()
    {
        // The language preference is set before the globals are laid out, so the chapter title
        // asserted below reads "Kapitel 3" for chapitreNb 3.
        PlayerPrefs.SetInt("Language", (int)SystemLanguage.German);
        FirstScene.LayOutGlobals();
        // The music is started by hand so the test can see the chapter card stop it within its
        // first second.
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        music.Play();
        MainCamera();

        // The card stays inactive while Chapter, its FadeBG child and its Title child are added
        // and configured, so all of them wake together with their fields set when SetActive(true)
        // runs.
        GameObject card = new GameObject("Chapter");
        card.SetActive(false);
        card.AddComponent<Chapter>().nextLevelName = "level3_1";
        Image fade = CampaignScene.Child<Image>(card, "FadeBG");
        fade.color = Color.black;
        fade.gameObject.AddComponent<FadeBG>();
        Text title = CampaignScene.Child<Text>(card, "Title");
        title.gameObject.AddComponent<ChapterTranslation>().chapitreNb = 3;
        card.SetActive(true);

        // After one second the title is translated, the music has stopped and the black fade has
        // cleared to alpha 0.
        Run(1f);
        Assert.Equal("Kapitel 3", title.text);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, fade.color.a);

        // SetKey leaves Return down across the following frames, which gives the held confirm.
        EngineHost.SetKey(KeyCode.Return, true);
        Run(1f);
        // One second of holding brings the fade back to full black while the active scene name is
        // still empty; nextLevelName is loaded only after another 1.5 seconds.
        Assert.Equal(1f, fade.color.a);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(1.5f);
        Assert.Equal("level3_1", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OpeningCutsceneSpawnsTheThreeHeroesTalksOnPressesAndActivatesTheFirstLevel()
    {
        // A two-player campaign save with models 1 and 2 and a P1 best score of 0.
        EndingScene.Globals("Campagne2Player", 2, 1, 2, 0);
        MainCamera();
        // The inactive holder keeps the three hero prefabs out of GameObject.Find, so the heroes
        // looked up by path later are the ones the cutscene spawns.
        Transform holder = New("prefabs", null, false).transform;
        // The group sits at x = -3 and carries the cinematic camera as a child; the spawned heroes
        // end up under it, as the loop below asserts.
        GameObject group = New("groupe_persos_1");
        group.transform.position = new Vector3(-3f, 0f, 0f);
        group.AddComponent<GroupePersos>();
        New("camera", group.transform).AddComponent<CinematicCamera>();
        EndingScene.Extra("enemy_wrapper");
        EndingScene.Extra("enemy2_wrapper");
        EndingScene.Character("cuisinier_wrapper", null, a => EndingScene.Hero(a, false));
        Transform table = New("table").transform;
        for (int i = 1; i <= 6; i++) New("prisonnierAnime" + i, table).AddComponent<Animator>();
        New("alarme1").AddComponent<Animator>();
        for (int i = 3; i <= 8; i++)   // a bowl's clip keys animationEnded at its end
            State(New("patee" + i).AddComponent<Animator>(), "patee", new Clip(null, null, a => a.SetBool("animationEnded", Transitions.Time(a) >= 1f)));

        // Created inactive so every cutscene field below is set before its Awake runs on
        // SetActive(true).
        GameObject cutsceneGO = New("cutscene", null, false);
        var cutscene = cutsceneGO.AddComponent<CutScene_level1_1_biginning>();
        cutscene.playersParent = group.transform;
        cutscene.sauvageonneObj = EndingScene.Character("sauvageonne", holder, a => EndingScene.Hero(a, true));
        cutscene.vikingObj = EndingScene.Character("viking", holder, a => EndingScene.Hero(a, true));
        cutscene.perso3Obj = EndingScene.Character("perso3", holder, a => EndingScene.Hero(a, true));
        // The slots are 0.6 apart on x at the same height: player 1 at 0, player 2 at 0.6 and
        // player 3 at 1.2.
        cutscene.player1pos = new Vector2(0f, -0.5f);
        cutscene.player2pos = new Vector2(0.6f, -0.5f);
        cutscene.player3pos = new Vector2(1.2f, -0.5f);
        cutscene.musique1 = new AudioClip { name = "prison" };
        cutsceneGO.SetActive(true);
        Text chat = Chat(8);
        // After one frame the cutscene has spawned player1_wrapper to player3_wrapper, which the
        // loop below looks up by path.
        EngineHost.Frame();

        for (int i = 1; i <= 3; i++)   // the hero controller's jump
        {
            // Each animator object sits two levels below the group (group, wrapper, animator), so
            // its grandparent must be group.transform.
            GameObject hero = GameObject.Find("player" + i + "_wrapper/animator");
            Assert.Same(group.transform, hero.transform.parent.parent);
            new Transitions(hero.GetComponent<Animator>(), "idle")
                .State("jumpStartup", new JumpStartup())
                .State("jump", new Jump())
                .State("jump_recover", new JumpRecover())
                .On("idle", "jumpStartup", a => a.GetInteger("jumpPhase") == 1)
                .On("jumpStartup", "jump", a => Transitions.Time(a) >= 0.2f)
                .On("jump_recover", "idle", a => Transitions.Time(a) >= 0.2f);
        }
        for (int n = 0; n <= 5; n++)   // each line stays until a press
        {
            string line = Line(n);
            Assert.True(RunUntil(() => chat.text == line));
            Run(0.5f);
            Assert.Equal(line, chat.text);
            ModesScene.Press(KeyCode.A);
        }
        // RunUntil's result is asserted, so a level1_1 that never loads after the sixth press
        // fails here.
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "level1_1"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CharacterSelectTakesPlayer1ThenPlayer2PickNeverTheSameAndGoesToTheNextScene()
    {
        // Talk presses Return through the opening dialogue until the menu's object is active.
        MenuCharacSelect menu = CampaignScene.CharSelect();
        GlobalDataManager global = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        CampaignScene.Talk(() => menu.gameObject.activeSelf);
        EngineHost.Frame();
        Text prompt = menu.chooseCharGO.GetComponent<Text>();
        Assert.Equal(Line(98), prompt.text);
        Assert.True(menu.cadreAllevikGO.activeSelf);
        Assert.Equal(Line(159), menu.cadreAllevikGO.transform.GetChild(0).GetComponent<Text>().text);

        // RightArrow moves player 1 to Fenraro; Return picks it and opens door2, the door matching
        // hero number 2.
        CampaignScene.Tap(KeyCode.RightArrow);
        Assert.True(menu.cadreFenraroGO.activeSelf);
        CampaignScene.Tap(KeyCode.Return);
        Assert.True(menu.door2GO.GetComponent<Animator>().GetBool("open"));
        Run(1.5f);
        Assert.Equal(2, global.currentSaveData.P1_model);
        Assert.Equal(Line(99), prompt.text);
        Assert.True(menu.cadreAllevikGO.activeSelf);

        // Player 2's cursor does not move on RightArrow; it moves with L and J and confirms with
        // G. From Talteria, J lands on Allevik and skips Fenraro, the hero player 1 holds.
        CampaignScene.Tap(KeyCode.RightArrow);
        Assert.True(menu.cadreAllevikGO.activeSelf);
        CampaignScene.Tap(KeyCode.L);
        Assert.True(menu.cadrePerso3GO.activeSelf);
        CampaignScene.Tap(KeyCode.J);
        Assert.True(menu.cadreAllevikGO.activeSelf);
        CampaignScene.Tap(KeyCode.G);
        Run(1.5f);
        // Player 2's Allevik is stored as P2_model 1, and the menu object is no longer active.
        Assert.Equal(1, global.currentSaveData.P2_model);
        Assert.False(menu.gameObject.activeSelf);

        // After 15 s the camera has loaded chapter1, the nextLevelName set in CharSelect, and
        // player 1's pick is unchanged.
        Run(15f);
        Assert.Equal("chapter1", SceneManager.GetActiveScene().name);
        Assert.Equal(2, global.currentSaveData.P1_model);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PauseStopsEveryCharacterResumeGoesOnQuitAsksSavesAndQuits()
    {
        // Stage lays out level7_2 and sets PauseText. After two seconds, player 1's script is
        // enabled.
        CampaignScene.Stage();
        Run(2f);
        CameraMoves stage = Camera.main.GetComponent<CameraMoves>();
        Assert.True(stage.player1.enabled);
        GameObject pause = CampaignScene.PauseText;
        Image dim = GameObject.Find("UI_fade/FadeBG").GetComponent<Image>();

        // The first Return opens the pause menu. It sets the static
        // EnemiesToPlayersLinker.GamePaused, pauses both players and the guard, shows the panel
        // and dims the overlay to 0.5.
        CampaignScene.Tap(KeyCode.Return);
        Assert.True(EnemiesToPlayersLinker.GamePaused);
        EnemyCinematic guard = GameObject.Find("gard1_wrapper/animator").GetComponent<EnemyCinematic>();
        Assert.True(stage.player1.IsPaused && stage.player2.IsPaused && guard.IsPaused);
        Assert.True(pause.activeSelf);
        Assert.Equal(0.5f, dim.color.a);
        Assert.Equal(Line(102), CampaignScene.Pause("Menu/Return").GetComponent<Text>().text);

        // With the arrow still on Return, a second tap resumes everything, hides the panel and
        // clears the dim.
        CampaignScene.Tap(KeyCode.Return);
        Assert.False(EnemiesToPlayersLinker.GamePaused);
        Assert.False(stage.player1.IsPaused || stage.player2.IsPaused || guard.IsPaused);
        Assert.False(pause.activeSelf);
        Assert.Equal(0f, dim.color.a);

        CampaignScene.Tap(KeyCode.Return);
        CampaignScene.Tap(KeyCode.UpArrow);
        CampaignScene.Tap(KeyCode.Return);
        GameObject alert = pause.transform.GetChild(7).gameObject;
        Assert.True(alert.activeSelf);
        Assert.Equal(Line(157), CampaignScene.Pause("Alert/Title").GetComponent<Text>().text);
        Assert.False(EngineHost.QuitRequested);

        // Right then Return accepts the alert. The host records the quit request, and the
        // Campagne2Player save in PlayerPrefs holds level7_2 and the 3 lives set by Globals.
        CampaignScene.Tap(KeyCode.RightArrow);
        CampaignScene.Tap(KeyCode.Return);
        Assert.True(EngineHost.QuitRequested);
        SaveData saved = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne2Player"));
        Assert.Equal("level7_2", saved.CurrentSceneName);
        Assert.Equal(3, saved.P2_lifes);

        CampaignScene.Tap(KeyCode.LeftArrow);
        CampaignScene.Tap(KeyCode.Return);
        Assert.Equal(Line(108), CampaignScene.Pause("Menu/MainMenu").GetComponent<Text>().text);
        CampaignScene.Tap(KeyCode.UpArrow);
        CampaignScene.Tap(KeyCode.UpArrow);
        CampaignScene.Tap(KeyCode.Return);
        Assert.True(alert.activeSelf);
        // Accepting this alert clears currentSaveData, keeps the level7_2 save in PlayerPrefs and
        // loads the home scene.
        CampaignScene.Tap(KeyCode.RightArrow);
        CampaignScene.Tap(KeyCode.Return);
        GlobalDataManager global = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        Assert.Null(global.currentSaveData);
        Assert.Equal("level7_2", JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne2Player")).CurrentSceneName);
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ControllerAssignmentMovesAPadBetweenPlayersAndRefusesAssignWithoutAPlayer()
    {
        CampaignScene.Stage();
        Run(2f);
        // A pad named "Pad" is connected at index 0, and after one frame the test takes it as
        // Devices[0].
        EngineHost.ConnectPad(0, "Pad");
        EngineHost.Frame();
        InControl.InputDevice pad = InControl.InputManager.Devices[0];
        GlobalDataManager global = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        CameraMoves stage = Camera.main.GetComponent<CameraMoves>();
        GameObject assignment = CampaignScene.Pause("Assignment");

        // The pad's Command button pauses the game. DPadDown and Action1 then open the assignment
        // panel, which shows the device name in capitals.
        CampaignScene.TapPad("Command");
        Assert.True(EnemiesToPlayersLinker.GamePaused);
        CampaignScene.TapPad("DPadDown");
        CampaignScene.TapPad("Action1");
        Assert.True(assignment.activeSelf);
        Assert.Equal("PAD", CampaignScene.Pause("Assignment/Controller/Name").GetComponent<Text>().text);

        // Confirming the assign entry at this point changes nothing: the assignment panel stays
        // open and the gamepad panel is not shown. DPadUp goes back to the controller row.
        CampaignScene.TapPad("DPadDown");
        CampaignScene.TapPad("Action1");
        Assert.True(assignment.activeSelf);
        Assert.False(CampaignScene.Pause("Gamepad").activeSelf);
        CampaignScene.TapPad("DPadUp");

        // Left and right move the pad across slots. Left puts it on player 1. Right moves it to
        // the middle, which frees it from both the global action set and the in-game action set.
        // Right again gives it to player 2.
        CampaignScene.TapPad("DPadLeft");
        Assert.Same(pad, global.player1Actions.Device);
        CampaignScene.TapPad("DPadRight");
        Assert.Null(global.player1Actions.Device);
        Assert.Null(stage.player1.playerActionSet.Device);
        CampaignScene.TapPad("DPadRight");
        Assert.Same(pad, global.player2Actions.Device);
        Assert.Null(global.player1Actions.Device);

        // Down, Right and Action1 leave the assignment panel and bring back the pause menu.
        CampaignScene.TapPad("DPadDown");
        CampaignScene.TapPad("DPadRight");
        CampaignScene.TapPad("Action1");
        Assert.False(assignment.activeSelf);
        Assert.True(CampaignScene.Pause("Menu").activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}

// The objects the campaign menus find, laid out with the game's classes.
static class CampaignScene
{
    // A child holding a T, where it is made (as New).
    public static T Child<T>(GameObject parent, string name) where T : Component => New(name, parent.transform).AddComponent<T>();

    /// <summary>
    /// Set by PausePanel each time Stage runs and read by Pause. Because it is static, it holds the
    /// last panel built.
    /// </summary>
    public static GameObject PauseText;

    // A part of the pause panel, shown or not, by its path under "PauseText".
    public static GameObject Pause(string path)
    {
        // Walks one path segment at a time and takes the first child with that name.
        // "Assignment/Controller/Name" goes from PauseText to Assignment, then Controller, then
        // Name, as laid out in PausePanel.
        Transform t = PauseText.transform;
        foreach (string part in path.Split('/'))
        {
            int c = 0;
            while (t.GetChild(c).name != part) c++;
            t = t.GetChild(c);
        }
        return t.gameObject;
    }

    // One frame with the key down, then up and the menus' key lock over.
    public static void Tap(KeyCode key) => SceneParts.Press(key, 20);

    /// <summary>
    /// The pad counterpart of Tap, taking a control name such as "DPadDown" or "Action1".
    /// </summary>
    public static void TapPad(string control) => SceneParts.PressPad(control, 20);

    // The globals, with a running 2-player campaign in German, in the active scene given.
    public static GlobalDataManager Globals(string sceneName)
    {
        // The language is set before SceneParts.Globals builds the globals, and the scene load
        // gets a frame to take effect before the save data is made.
        PlayerPrefs.SetInt("Language", (int)SystemLanguage.German);
        GlobalDataManager global = SceneParts.Globals();
        SceneManager.LoadScene(sceneName);
        EngineHost.Frame();
        // A fresh two-player save with SetLifesAndContinues(3, 2). The pause test reads the 3 back
        // as P2_lifes from the save written on quit.
        global.currentSaveData = new SaveData("Campagne2Player", 2);
        global.currentSaveData.SetLifesAndContinues(3, 2);
        global.shouldSaveData = true;
        return global;
    }

    // A character as the code finds it, inactive: the wrapper with its body and collider,
    // "animator" with the playing script P and the cinematic script C (only one of them on), the
    // shadow and the triggers.
    static GameObject Character<P, C>(string name, bool cinematic) where P : MonoBehaviour where C : MonoBehaviour
    {
        GameObject wrapper = New(name, null, false);
        wrapper.AddComponent<Rigidbody2D>();
        wrapper.AddComponent<BoxCollider2D>();
        Animator animator = Child<Animator>(wrapper, "animator");
        animator.gameObject.AddComponent<SpriteRenderer>();
        animator.gameObject.AddComponent<Rigidbody2D>();
        animator.gameObject.AddComponent<BoxCollider2D>();
        // Only one of P and C is enabled. Heroes built here play (cinematic false), and enemies
        // run their cinematic script (cinematic true).
        animator.gameObject.AddComponent<P>().enabled = !cinematic;
        animator.gameObject.AddComponent<C>().enabled = cinematic;
        BareParts(wrapper);
        return wrapper;
    }

    public static GameObject Hero(string name, Transform parent)
    {
        GameObject wrapper = Character<PlayableChar, CinematicChar>(name, false);
        if (parent != null) wrapper.transform.parent = parent;
        // Activated after reparenting. Under the inactive prefabs holder it stays inactive in the
        // hierarchy; with no parent it is live in the scene, as player3_wrapper is in CharSelect.
        wrapper.SetActive(true);
        return wrapper;
    }

    // Prefabs are kept under an inactive holder, out of the scene's lookups.
    public static CameraMoves StageCamera<T>(GameObject camera) where T : CameraMoves
    {
        GameObject prefabs = New("prefabs", null, false);
        // The camera is made inactive before T is added, so the hero fields are set before T's
        // Awake. The caller reactivates it once its own fields are set.
        camera.SetActive(false);
        T stage = camera.AddComponent<T>();
        stage.sauvageonneObj = Hero("allevik", prefabs.transform);
        stage.vikingObj = Hero("fenraro", prefabs.transform);
        stage.perso3Obj = Hero("talteria", prefabs.transform);
        camera.AddComponent<EnemiesToPlayersLinker>();
        return stage;
    }

    static Text Label(GameObject parent, string name) => Ui<Text>(name, parent.transform).GetComponent<Text>();

    static Image Picture(GameObject parent, string name) => Ui<Image>(name, parent.transform).GetComponent<Image>();

    // Presses confirm through the dialogue until the condition holds.
    public static void Talk(System.Func<bool> done)
    {
        // Runs up to 6000 frames. Return is down on every sixth frame (0, 6, 12, ...) and up on
        // the others, so each down frame is a fresh press. The loop stops as soon as done() holds,
        // and the key is left up either way. A timeout does not fail here; the caller's asserts
        // catch it.
        for (int i = 0; i < 6000 && !done(); i++)
        {
            EngineHost.SetKey(KeyCode.Return, i % 6 == 0);
            EngineHost.Frame();
        }
        EngineHost.SetKey(KeyCode.Return, false);
    }

    static GameObject Enemy(string name, Vector2 position)
    {
        // Enemies are built cinematic: EnemyCinematic on, EnemyStateMachine off.
        GameObject wrapper = Character<EnemyStateMachine, EnemyCinematic>(name, true);
        wrapper.transform.position = position;
        wrapper.SetActive(true);
        return wrapper;
    }

    static GameObject Card(GameObject menu, string name, int hero)
    {
        // Cards start inactive. persoNum 1 to 3 matches the door index, and Description is added
        // first, so it is the card's child 0.
        GameObject card = New(name, menu.transform, false);
        CadreSelect select = card.AddComponent<CadreSelect>();
        select.persoNum = hero;
        select.persoDescription = Label(card, "Description").gameObject;
        select.selectGO = Label(card, "Select").gameObject;
        select.statsGO = Label(card, "Stats").gameObject;
        select.speedGO = Label(card, "Speed").gameObject;
        select.strengthGO = Label(card, "Strength").gameObject;
        select.jumpGO = Label(card, "Jump").gameObject;
        return card;
    }

    // The prison cell: the General and two guards, the third hero, the doors, lights, overlay,
    // dialogue box and the selection menu (CameraCharSelectScreen, MenuCharacSelect).
    public static MenuCharacSelect CharSelect()
    {
        // Loads charSelect as the active scene with a running save before the cell is laid out.
        Globals("charSelect");
        GameObject camera = MainCamera();
        GameObject directional = new GameObject("DirectionalLight");
        directional.AddComponent<Light>();
        GameObject cell = new GameObject("CellLight");
        cell.AddComponent<Light>();
        GameObject doors = new GameObject("doors");
        GameObject[] door = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            door[i] = Child<SpriteRenderer>(doors, "door" + (i + 1)).gameObject;
            door[i].AddComponent<Animator>();
        }
        Child<SpriteRenderer>(new GameObject("overlay"), "dark");

        Chat(3);
        new GameObject("goImg").AddComponent<Image>();
        Fade(Color.black);

        // The third hero stands in the cell from the start, active at the scene root.
        Hero("player3_wrapper", null).transform.position = new Vector3(1.35f, -0.6f, 0f);
        Enemy("bossGeneral_wrapper", new Vector2(-1.02f, 0f));
        Enemy("gard1_wrapper", new Vector2(0.68f, -0.45f));
        Enemy("gard2_wrapper", new Vector2(0.9f, -0.75f));

        // Cards 1, 2 and 3 go with door1, door2 and door3 in the same order.
        GameObject menuGO = new GameObject("MenuCharacSelect");
        MenuCharacSelect menu = menuGO.AddComponent<MenuCharacSelect>();
        menu.chooseCharGO = Label(menuGO, "Choose").gameObject;
        menu.arrowGO = Label(menuGO, "Arrow").gameObject;
        menu.cadreAllevikGO = Card(menuGO, "Allevik", 1);
        menu.cadreFenraroGO = Card(menuGO, "Fenraro", 2);
        menu.cadrePerso3GO = Card(menuGO, "Talteria", 3);
        menu.CellLightGO = cell;
        menu.directionalLightGO = directional;
        menu.door1GO = door[0];
        menu.door2GO = door[1];
        menu.door3GO = door[2];

        // The selection camera is built last and activated only after nextLevelName and both
        // player slots are set.
        CameraMoves select = StageCamera<CameraCharSelectScreen>(camera);
        select.nextLevelName = "chapter1";
        select.player1pos = new Vector2(-1f, -0.6f);
        select.player2pos = new Vector2(0.35f, -0.6f);
        camera.SetActive(true);
        return menu;
    }

    // A level (CameraStage_7_2: walk-in, then play) with a guard, its HUD, fade and pause panel.
    public static void Stage()
    {
        Globals("level7_2");
        GameObject camera = MainCamera();
        camera.AddComponent<AudioSource>();
        // GetChild(0) is the "animator" object, the first child Character adds, and it gets the
        // "enemy" tag.
        Enemy("gard1_wrapper", new Vector2(1f, -0.8f)).transform.GetChild(0).gameObject.tag = "enemy";
        CameraMoves stage = StageCamera<CameraStage_7_2>(camera);
        stage.nextLevelName = "level7_3";
        stage.player1pos = new Vector2(-1.5f, -0.8f);
        stage.player2pos = new Vector2(-2f, -1.3f);

        GameObject ui = new GameObject("UI");
        New("P1", ui.transform);
        New("P2", ui.transform);
        new GameObject("goImg").AddComponent<Image>();
        Fade(Color.black);
        // The pause panel is built, and PauseText set, before the camera is activated.
        PausePanel();
        camera.SetActive(true);
    }

    // "PauseText": 0 menu, 1 gamepad controls, 2 keyboard controls, 3-6 other panels, 7 quit alert,
    // 8 controller assignment.
    static void PausePanel()
    {
        // Children are added in the order the indexes above depend on: Menu, Gamepad, Keyboard,
        // Panel3 to Panel6, Alert, Assignment.
        GameObject pause = PauseText = new GameObject("PauseText");
        GameObject menuGO = Panel(pause, "Menu");
        MenuInGame menu = menuGO.AddComponent<MenuInGame>();
        PanelMenuInGame labels = menuGO.AddComponent<PanelMenuInGame>();
        menu.arrowGO = Label(menuGO, "Arrow").gameObject;
        // MenuInGame and PanelMenuInGame share each label object under their own field names;
        // desktopGO and exitGO are both the Quit label.
        menu.returnGO = labels.returnGO = Label(menuGO, "Return").gameObject;
        menu.ctrlSettingsGO = labels.controlSettingsGO = Label(menuGO, "Controls").gameObject;
        menu.audioSettingsGO = labels.audioSettingsGO = Label(menuGO, "Audio").gameObject;
        menu.videoSettingsGO = labels.videoSettingsGO = Label(menuGO, "Video").gameObject;
        menu.mainMenuGO = labels.mainMenuGO = Label(menuGO, "MainMenu").gameObject;
        menu.desktopGO = labels.exitGO = Label(menuGO, "Quit").gameObject;
        // Panel creates every panel inactive; only the menu is switched on.
        menuGO.SetActive(true);

        Panel(pause, "Gamepad").AddComponent<ControlSettingsGamepad>();
        Panel(pause, "Keyboard").AddComponent<ControlSettingsKeyboard>();
        for (int i = 3; i <= 6; i++) Panel(pause, "Panel" + i);

        GameObject alertGO = Panel(pause, "Alert");
        AlertInGameUI alert = alertGO.AddComponent<AlertInGameUI>();
        alert.titleGO = Label(alertGO, "Title").gameObject;
        alert.txtGO = Label(alertGO, "Text").gameObject;
        alert.yesGO = Label(alertGO, "Yes").gameObject;
        alert.noGO = Label(alertGO, "No").gameObject;
        alert.cadreBtn = Picture(alertGO, "Frame").gameObject;

        GameObject assignGO = Panel(pause, "Assignment");
        ControllerAssignment assign = assignGO.AddComponent<ControllerAssignment>();
        assign.titleGO = Label(assignGO, "Title").gameObject;
        assign.assignGO = Label(assignGO, "Assign").gameObject;
        assign.returnGO = Label(assignGO, "Back").gameObject;
        assign.controllerGO = Picture(assignGO, "Controller").gameObject;
        // Name is a child of Controller, which is why it is reached as
        // "Assignment/Controller/Name".
        assign.controllerNameGO = Label(assign.controllerGO, "Name").gameObject;
        assign.controllerBG_GO = Picture(assignGO, "ControllerBG").gameObject;
        assign.cadreBtnGO = Picture(assignGO, "Frame").gameObject;
        assign.leftArrowGO = Label(assignGO, "Left").gameObject;
        assign.rightArrowGO = Label(assignGO, "Right").gameObject;
        assign.keyboardP1GO = Picture(assignGO, "P1").gameObject;
        assign.keyboardP2GO = Picture(assignGO, "P2").gameObject;
    }

    static GameObject Panel(GameObject pause, string name) => New(name, pause.transform, false);
}
