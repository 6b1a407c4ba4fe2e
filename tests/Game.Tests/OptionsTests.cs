/*
 * Builds the title and pause option screens as sibling panels in a fixed index order, filling each
 * panel's public GameObject fields with UI children by reflection, then drives them with timed key
 * and pad presses. The tests assert on the page texts, PlayerPrefs, the audio sources, the Screen
 * settings and the action sets. Every press is followed by frames of game time, so the menus'
 * input lock has passed before the next press. Each test starts from a reset engine with its own
 * prefs file. A mid-test EngineHost.Reset keeps that file, so it can stand in for a restart.
 */
using System.Reflection;
using System.Text.Json;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// The option screens' scenes: the title's canvas and the pause panel, with the siblings the code
// finds by index.
public static class OptionsScene
{
    // The title: 0 HomeMainMenu, 1 gamepad page, 2 keyboard page, 3 key listener, 4 alert,
    // 5 audio, 6 video.
    public static GameObject Home()
    {
        GameObject canvas = new GameObject("Canvas");
        Panel<HomeMainMenu>(canvas, true);
        Panel<ControlSettingsGamepadHome>(canvas, false);
        Panel<ControlSettingsKeyboardHome>(canvas, false);
        // Overlays adds two children here, so audio ends up at index 5 and video at 6; a panel
        // inserted earlier would shift every index the code and tests look up.
        Overlays(canvas);
        Panel<AudioSettingsHome>(canvas, false);
        Panel<VideoSettingsHome>(canvas, false);
        return canvas;
    }

    // "PauseText" as CameraMoves opens it, the opener's set pushed into the menu and the pages:
    // 0 MenuInGame, 1 gamepad page, 2 keyboard page, 3 key listener, 4 alert.
    public static GameObject Pause(BeatemUpActionSet opener)
    {
        GameObject pause = new GameObject("PauseText");
        // The parent stays inactive while it is built, so MenuInGame's Awake waits until the
        // SetActive below, after currentActionSet has been assigned.
        pause.SetActive(false);
        Panel<MenuInGame>(pause, true).currentActionSet = opener;
        Panel<ControlSettingsGamepad>(pause, false).currentActionSet = opener;
        Panel<ControlSettingsKeyboard>(pause, false).currentActionSet = opener;
        Overlays(pause);
        pause.SetActive(true);
        return pause;
    }

    // A panel whose GameObject fields each get a UI child: an Image for check boxes, focus frames
    // and bars, a Text otherwise.
    static T Panel<T>(GameObject parent, bool active) where T : MonoBehaviour
    {
        GameObject go = Ui<RectTransform>(typeof(T).Name, parent.transform);
        // The panel is made inactive before AddComponent, so its Awake cannot run until every
        // GameObject field has been filled below.
        go.SetActive(false);
        T panel = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType != typeof(GameObject))
            {
                continue;
            }
            GameObject ui = Ui<RectTransform>(field.Name, go.transform);
            // Names starting with "checkBox" or "cadre", or containing "Bar", get an Image
            // (checkBoxOnGO is read as an Image below). All other names, such as
            // musicVolumePercentGO, get a Text, which TextOf needs.
            if (field.Name.StartsWith("checkBox") || field.Name.StartsWith("cadre") || field.Name.Contains("Bar"))
            {
                ui.AddComponent<Image>();
            }
            else
            {
                ui.AddComponent<Text>();
            }
            field.SetValue(panel, ui);
        }
        go.SetActive(active);
        return panel;
    }

    // 3: the key-listener prompt (child 1 "assign", child 2 the action); 4: the alert (child 1 the message).
    static void Overlays(GameObject parent)
    {
        foreach (string name in new[] { "KeyListener", "Alert" })
        {
            GameObject overlay = Ui<RectTransform>(name, parent.transform);
            // Three Text children make GetChild(1) and GetChild(2) resolve on both overlays.
            for (int i = 0; i < 3; i++)
            {
                Ui<Text>("text" + i, overlay.transform);
            }
            overlay.SetActive(false);
        }
    }
}

public class OptionsTests : EngineTest
{
    // Each press is held one frame, then 0.3 s passes: the menus' key lock and the listener's late frame.
    static void Press(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            SceneParts.Press(key, 0);
            // At 60 frames per second this is roughly 18 frames, enough for the key lock to clear
            // before the next press.
            Run(0.3f);
        }
    }

    // A button of the pad in slot 1 (player 2's).
    static void Press(string control, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            SceneParts.PressPad(control, 0, 1);
            Run(0.3f);
        }
    }

    static string TextOf(GameObject go)
    {
        // This throws if the object has no Text, so it only fits fields that Panel's naming rule
        // gave a Text.
        return go.GetComponent<Text>().text;
    }

    [Fact]
    public void TitleAudioStepsMutesAppliesThenBackLeavesAndTheNextStartRestoresIt()
    {
        FirstScene.LayOutGlobals();
        GameObject canvas = OptionsScene.Home();
        // The sources are fetched by path so the asserts watch the same objects the audio page
        // changes.
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        AudioSource effects = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
        Run(0.1f);
        // Four downs reach the options row; there Right opens audio, Left opens keyboard and a
        // plain Return opens video, as the other tests show.
        Press(KeyCode.DownArrow, 4);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        AudioSettingsHome audio = canvas.transform.GetChild(5).GetComponent<AudioSettingsHome>();
        Assert.True(audio.gameObject.activeSelf);

        // Left on the music row lowers it by 5% (100 to 95), two Lefts take effects from 100 to
        // 90, and Return on the next row ticks mute.
        Press(KeyCode.LeftArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal("95%", TextOf(audio.musicVolumePercentGO));
        Assert.Equal("90%", TextOf(audio.effectVolumePercentGO));
        Assert.True(audio.checkBoxOnGO.GetComponent<Image>().enabled);
        // The volume is still 1 because edits stay pending until Apply, which is the next row
        // down.
        Assert.Equal(1f, music.volume);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal(0.95f, PlayerPrefs.GetFloat("MusicVolume"), 3);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("SoundEffectVolume"), 3);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundMuted"));
        Assert.Equal(0.9f, effects.volume, 3);
        Assert.True(music.mute && effects.mute);

        // Apply wraps down to the music row; up from it reaches Apply, right reaches Back.
        Press(KeyCode.DownArrow);
        // Right raises the shown music back to 100%. Back then leaves without saving, so both the
        // prefs and the source stay at 0.95.
        Press(KeyCode.RightArrow);
        Assert.Equal("100%", TextOf(audio.musicVolumePercentGO));
        Press(KeyCode.UpArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.False(audio.gameObject.activeSelf);
        Assert.True(canvas.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0.95f, PlayerPrefs.GetFloat("MusicVolume"), 3);
        Assert.Equal(0.95f, music.volume, 3);
        Assert.Empty(EngineHost.Exceptions);

        // The reset wipes the scene but not the prefs file, so the new globals must read the saved
        // volumes and the mute back.
        EngineHost.Reset();
        FirstScene.LayOutGlobals();
        music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        effects = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
        Assert.Equal(0.95f, music.volume, 3);
        Assert.Equal(0.9f, effects.volume, 3);
        Assert.True(music.mute && effects.mute);
    }

    [Fact]
    public void TitleVideoStepsResolutionGoesWindowedAndAFrenchApplyReloadsHomeInFrench()
    {
        GlobalDataManager global = Globals();
        GameObject canvas = OptionsScene.Home();
        Run(0.1f);
        Press(KeyCode.DownArrow, 4);
        Press(KeyCode.Return);
        VideoSettingsHome video = canvas.transform.GetChild(6).GetComponent<VideoSettingsHome>();
        Assert.Equal("< ENGLISH >", TextOf(video.languageInputGO));
        // These are the defaults with empty prefs.
        Assert.Equal("< 1920x1080 >", TextOf(video.resolutionInputGO));

        Press(KeyCode.LeftArrow);
        Assert.Equal("< FRENCH >", TextOf(video.languageInputGO));
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        // Right on 1920x1080 wraps to 1280x720, and the next Right gives 1600x900.
        Assert.Equal("< 1280x720 >", TextOf(video.resolutionInputGO));
        Press(KeyCode.RightArrow);
        Assert.Equal("< 1600x900 >", TextOf(video.resolutionInputGO));
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        // Return on the fullscreen row has only toggled the pending value; Screen changes on the
        // Apply below.
        Assert.True(Screen.fullScreen);
        Press(KeyCode.Return);

        Assert.Equal(1600, Screen.width);
        Assert.Equal(900, Screen.height);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1600, PlayerPrefs.GetInt("ScreenWidth"));
        Assert.Equal(900, PlayerPrefs.GetInt("ScreenHeight"));
        Assert.Equal(0, PlayerPrefs.GetInt("FullScreen"));
        Assert.Equal((int)SystemLanguage.French, PlayerPrefs.GetInt("Language"));
        Assert.Equal(SystemLanguage.French, global.langue);
        // A language change reloads "home", which destroys the old canvas; a destroyed object
        // tests as false.
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Assert.False(canvas);

        // A fresh canvas stands in for the reloaded scene, and its texts must now be French.
        HomeMainMenu menu = OptionsScene.Home().transform.GetChild(0).GetComponent<HomeMainMenu>();
        Run(0.1f);
        Assert.Equal("MODE ARCADE", TextOf(menu.arcadeModeTitle));
        Assert.Equal("COMMANDES", TextOf(menu.optionsControls));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PauseGamepadPageOfPlayer2ListensRefusesADuplicateAndAppliesToPlayer2()
    {
        GlobalDataManager global = Globals();
        EngineHost.ConnectPad(0, "Pad A");
        EngineHost.ConnectPad(1, "Pad B");
        // One frame lets InputManager list both pads before Devices[0] and Devices[1] are read.
        EngineHost.Frame();
        global.player1Actions.Device = InputManager.Devices[0];
        global.player2Actions.Device = InputManager.Devices[1];
        // What CameraMoves opens the pause with when player 2's pad presses Start.
        BeatemUpActionSet opener = new BeatemUpActionSet();
        // The opener is a copy of player 2's set made through Save and Load, bound to pad B. The
        // page takes its "Player 2" title from it.
        opener.Load(global.player2Actions.Save());
        opener.Device = InputManager.Devices[1];
        GameObject pause = OptionsScene.Pause(opener);
        GameObject listener = pause.transform.GetChild(3).gameObject;
        GameObject alert = pause.transform.GetChild(4).gameObject;
        Run(0.1f);
        Press("DPadDown");
        Press("Action1");
        ControlSettingsGamepad page = pause.transform.GetChild(1).GetComponent<ControlSettingsGamepad>();
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("Gamepad controls - Player 2", TextOf(page.titleGO));
        Assert.Equal("Action3", TextOf(page.punchInputGO));

        Press("Action1");
        Assert.True(listener.activeSelf);
        // While the listener is open, the next pad button becomes the punch binding and closes the
        // prompt.
        Press("LeftBumper");
        Assert.False(listener.activeSelf);
        Assert.Equal("LeftBumper", TextOf(page.punchInputGO));
        // Apply sits five rows below punch. Only the "player2Actions" key is written, and the
        // global player 2 set itself picks up LeftBumper.
        Press("DPadDown", 5);
        Press("Action1");
        string saved = PlayerPrefs.GetString("player2Actions");
        Assert.Contains("LeftBumper", saved);
        Assert.False(PlayerPrefs.HasKey("player1Actions"));
        EngineHost.SetPadControl(1, "LeftBumper", 1f);
        EngineHost.Frame();
        Assert.True(global.player2Actions.PA_Punch.WasPressed);
        EngineHost.SetPadControl(1, "LeftBumper", 0f);
        // The button is released, and time passes so the next press is not swallowed by the lock.
        Run(0.3f);

        // Apply wraps to punch; the kick row takes the same button.
        Press("DPadDown", 2);
        Press("Action1");
        Press("LeftBumper");
        Assert.Equal("LeftBumper", TextOf(page.kickInputGO));
        // Kick is one row below punch, so four downs reach Apply.
        Press("DPadDown", 4);
        Press("Action1");
        Assert.True(alert.activeSelf);
        Assert.Equal("The same input is used twice.", TextOf(alert.transform.GetChild(1).gameObject));
        // The refused Apply writes nothing: the prefs string and the kick's Action4 binding are
        // unchanged.
        Assert.Equal(saved, PlayerPrefs.GetString("player2Actions"));
        Assert.Equal("Action4", global.player2Actions.PA_Kick.Bindings[0].Name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TitleKeyboardPageRefusesPlayer2sKeyAndADuplicateThenAppliesANewPunchKey()
    {
        GlobalDataManager global = Globals();
        GameObject canvas = OptionsScene.Home();
        Run(0.1f);
        Press(KeyCode.DownArrow, 4);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        ControlSettingsKeyboardHome page = canvas.transform.GetChild(2).GetComponent<ControlSettingsKeyboardHome>();
        Assert.True(page.gameObject.activeSelf);
        GameObject alert = canvas.transform.GetChild(4).gameObject;

        // Rows: up, down, left, right, punch (4) ... enter (9), Apply (10).
        Press(KeyCode.DownArrow, 4);
        // G clashes with a player 2 key and S with another player 1 row, so only Q passes. The
        // loop proves that each refusal leaves the prefs untouched.
        foreach (KeyCode key in new[] { KeyCode.G, KeyCode.S, KeyCode.Q })
        {
            Press(KeyCode.Return);
            Press(key);
            Assert.Equal(key.ToString(), TextOf(page.punchInputGO));
            // Six downs take the cursor from punch (row 4) to Apply (row 10).
            Press(KeyCode.DownArrow, 6);
            Press(KeyCode.Return);
            if (key != KeyCode.Q)
            {
                Assert.True(alert.activeSelf);
                Assert.Equal(key == KeyCode.G ? "A key is already used by player 2." : "The same input is used twice.", TextOf(alert.transform.GetChild(1).gameObject));
                Assert.False(PlayerPrefs.HasKey("player1ActionsKeyboard"));
                // Return closes the alert, as the check after the loop needs, and six ups bring
                // the cursor back to punch.
                Press(KeyCode.Return);
                Press(KeyCode.UpArrow, 6);
            }
        }
        Assert.False(alert.activeSelf);
        Assert.Contains(":Q", PlayerPrefs.GetString("player1ActionsKeyboard"));
        // Holding Q for one frame must register as player 1's punch, so the applied key is live.
        EngineHost.SetKey(KeyCode.Q, true);
        EngineHost.Frame();
        Assert.True(global.player1KeyPunchWasPressed());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ControllersPrintAsJsonWithEachControllersDevicePlayerAndBindings()
    {
        BeatemUpActionSet set = new BeatemUpActionSet();
        Controllers controllers = new Controllers();
        controllers.listOfController.Add(new Controller { deviceName = "Pad B", attachedPlayer = 2, ActionSet = set });
        using JsonDocument json = JsonDocument.Parse(controllers.ToString());
        JsonElement controller = json.RootElement.GetProperty("controllers")[0].GetProperty("controller");
        Assert.Equal("Pad B", controller.GetProperty("deviceName").GetString());
        Assert.Equal(2, controller.GetProperty("attachedPlayer").GetInt32());
        Assert.Equal(set.Save(), controller.GetProperty("actionSetStr").GetString());
    }
}
