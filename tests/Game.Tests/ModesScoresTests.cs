/*
 * ModesScene lays out the objects the mode menus, score screen, name entry and leaderboards look
 * up, by name or through public fields set by reflection. ModesScoresTests then drives those
 * screens with key presses and frames. The tests check the save data the globals keep, chapter
 * unlock flags and hi-score tables in PlayerPrefs, the music clip playing and the scene loaded
 * next. Components are added to inactive objects and activated only after their fields are set, so
 * their start-up code sees a complete layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// The objects the mode menus, the score screen and the hi-score screens find, and the key presses.
public static class ModesScene
{
    // One press of a key, then the menu key lock runs out.
    public static void Press(KeyCode key) => SceneParts.Press(key, 19);

    // The 15 rows "<prefix>top (i)": avatar Image, name Text, score Text.
    public static void Rows(Transform parent, string prefix)
    {
        // Each row's children are added in the order avatar, name, score; Row relies on that
        // order.
        for (int i = 1; i <= 15; i++)
        {
            Transform row = New(prefix + "top (" + i + ")", parent).transform;
            Ui<Image>("avatar", row);
            Ui<Text>("name", row);
            Ui<Text>("score", row);
        }
    }

    public static string[] Row(string prefix, int i)
    {
        Transform row = GameObject.Find(prefix + "top (" + i + ")").transform;
        // Child 0 is the avatar and is skipped; child 1 is the name and child 2 the score.
        return new[] { row.GetChild(1).GetComponent<Text>().text, row.GetChild(2).GetComponent<Text>().text };
    }

    // The panels of "modeRelax" or "modeChampion" (menu child 0, setup child 1), both inactive.
    public static (GameObject menu, GameObject setup) ModePanels<TMenu, TSetup>() where TMenu : Component where TSetup : Component
    {
        // Both panels are created inactive and named after their component type. A test fills the
        // fields first and then activates the menu.
        Transform canvas = New("Canvas").transform;
        GameObject menu = New(typeof(TMenu).Name, canvas, false);
        menu.AddComponent<TMenu>();
        GameObject setup = New(typeof(TSetup).Name, canvas, false);
        setup.AddComponent<TSetup>();
        return (menu, setup);
    }

    /// <summary>
    /// A UI object named after the field is assigned to the public field of that name by
    /// reflection. The field must be a public instance field that accepts a GameObject, otherwise
    /// GetField or SetValue fails. The component is returned for assertions.
    /// </summary>
    public static T Field<T>(object target, string field) where T : Component
    {
        GameObject go = Ui<T>(field, null);
        target.GetType().GetField(field).SetValue(target, go);
        return go.GetComponent<T>();
    }

    // The setup panel's fields, the same in both modes.
    public static void SetupFields(object setup)
    {
        foreach (string f in new[] { "titleGO", "nbPlayersInput", "nbLifesInput", "avatarNameP1GO", "avatarNameP2GO" }) Field<Text>(setup, f);
        foreach (string f in new[] { "avatarP1GO", "avatarP2GO", "cadreInput", "cadreBtn", "cadreAvatar" }) Field<Image>(setup, f);
        foreach (string f in new[] { "leftArrowP1", "rightArrowP1", "leftArrowP2", "rightArrowP2", "player2Wrapper" }) Field<RectTransform>(setup, f);
        // The three avatar sprite fields get empty Sprites named after the field.
        foreach (string f in new[] { "avatarAllevik", "avatarFenraro", "avatarTalteria" }) setup.GetType().GetField(f).SetValue(setup, new Sprite { name = f });
    }
    // The score scene: "Score_P1"/"Score_P2" panels, the winner effects, "draw", and the ScoreScreen.
    public static ScoreScreen ScoreScene(string nextLevelName)
    {
        foreach (string p in new[] { "P1", "P2" })
        {
            Transform panel = Ui<Image>("Score_" + p).transform;
            // Each avatar has six empty sprite slots and knows which player's panel it is on.
            GameObject avatar = Ui<AvatarEndOfChapter>("avatar", panel);
            avatar.AddComponent<Image>();
            avatar.GetComponent<AvatarEndOfChapter>().sprites = new Sprite[6];
            avatar.GetComponent<AvatarEndOfChapter>().isP1Avatar = p == "P1";
            foreach (string t in new[] { "bonusLifeInput", "bonusFuryInput", "bonusMaxComboInput", "scoreTextInput", "scoreMaxInput" }) Ui<Text>(t, panel);
            Ui<Image>("FuryBar", panel).transform.localScale = new Vector3(0f, 1f, 1f);  // fills by 0.01
            foreach (string a in new[] { "sauvageonneAnimUI", "staekarAnimUI", "talteriaAnimUI" }) Ui<Image>(a, panel).AddComponent<Animator>();
            // The effect sits under "P1Winner" or "P2Winner", so it is found as
            // "P1WinnerEffect/spot" and so on.
            GameObject effect = New(p + "WinnerEffect", New(p + "Winner").transform);
            effect.AddComponent<WinnerEffect>();
            New("spot", effect.transform).AddComponent<Light>();
            New("rideau_lumiere", effect.transform).AddComponent<SpriteRenderer>();
            New("particles", effect.transform).AddComponent<ParticleSystem>();
        }
        GameObject draw = Ui<Text>("draw");
        // The draw text's blinking starts disabled; on a draw the score screen is expected to
        // enable it.
        draw.AddComponent<BlinkText>().enabled = false;
        ScoreScreen score = New("ScoreScreen").AddComponent<ScoreScreen>();
        score.nextLevelName = nextLevelName;
        return score;
    }
    // "endGameHiScore": the name entry (child 0), its InputField (1) and the table (2, inactive).
    public static GameObject NameEntryScene()
    {
        Transform canvas = New("Canvas").transform;
        // The entry stays inactive while its children are added and is activated last.
        GameObject entry = New("EnterYourNameUI", canvas, false);
        entry.AddComponent<EnterYourNameUI>();
        Ui<Text>("Title", entry.transform);
        Ui<Text>("plz", entry.transform);
        GameObject field = New("InputField", canvas);
        Ui<Text>("Placeholder", field.transform);
        GameObject text = Ui<Text>("Text", field.transform);
        text.AddComponent<ForceUppercase>();
        // The field displays through the Text that carries ForceUppercase.
        field.AddComponent<InputField>().textComponent = text.GetComponent<Text>();
        field.AddComponent<InputFieldEnterName>();
        GameObject table = New("HiScoresEndGameUI", canvas, false);
        table.AddComponent<HiScoresEndGameUI>();
        // The table's own name is the row prefix, so its rows are "HiScoresEndGameUItop (1)" and
        // onwards.
        Rows(table.transform, table.name);
        entry.SetActive(true);
        return table;
    }
}

public class ModesScoresTests : EngineTest
{
    static void Press(KeyCode key) => ModesScene.Press(key);

    [Fact]
    public void RelaxModeRefusesLockedChapterThenStartsUnlockedOneWithUnsavedRelaxSave()
    {
        GlobalDataManager gdm = Globals();
        // Chapter 3 is unlocked beforehand and chapter 2 is not.
        PlayerPrefs.SetInt("Chapter3_Unlocked", 1);
        var (menuGO, setupGO) = ModesScene.ModePanels<ModeRelaxMenu, NewRelaxModeUI>();
        var menu = menuGO.GetComponent<ModeRelaxMenu>();
        foreach (string f in new[] { "leftArrowGO", "rightArrowGO" }) ModesScene.Field<RectTransform>(menu, f);
        foreach (string f in new[] { "chapterTitleGO", "playGO", "backGO" }) ModesScene.Field<Text>(menu, f);
        ModesScene.Field<Image>(menu, "chapterIMG_GO");
        Image padlock = ModesScene.Field<Image>(menu, "cadenasGO");
        menu.homeMusic = new AudioClip { name = "home" };
        ModesScene.SetupFields(setupGO.GetComponent<NewRelaxModeUI>());
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        // The menu goes active only after all its fields are set; 0.2 s of frames lets it start
        // and pick its music.
        menuGO.SetActive(true);
        Run(0.2f);

        // The menu marks chapter 1 unlocked itself.
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter1_Unlocked"));
        Assert.Same(menu.homeMusic, music.clip);
        Assert.False(padlock.enabled);
        // Right selects chapter 2, which is locked: the padlock shows, and Return leaves the setup
        // panel closed.
        Press(KeyCode.RightArrow);
        Assert.Equal(2, gdm.modeRelaxCurrentChapter);
        Assert.True(padlock.enabled);
        Press(KeyCode.Return);
        Assert.False(setupGO.activeSelf);
        Assert.True(menuGO.activeSelf);

        // Chapter 3 is unlocked, so Return swaps the menu for the setup panel, whose title ends
        // with the chapter number.
        Press(KeyCode.RightArrow);
        Assert.False(padlock.enabled);
        Press(KeyCode.Return);
        Assert.True(setupGO.activeSelf);
        Assert.False(menuGO.activeSelf);
        Assert.Equal(Line(94) + " 3", setupGO.GetComponent<NewRelaxModeUI>().titleGO.GetComponent<Text>().text);

        Press(KeyCode.RightArrow);     // 2 players
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);     // 6 lives
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);         // P1: Fenraro is P2's, so Talteria
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);         // P2: Talteria is P1's, so Allevik
        Press(KeyCode.DownArrow);
        // No scene has been loaded yet, so the active scene name is empty until Start is
        // confirmed.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Press(KeyCode.Return);

        SaveData save = gdm.currentSaveData;
        Assert.Equal("modeRelax", save.Name);
        Assert.Equal(2, save.Nb_players);
        // Both players get the six lives chosen and no continues.
        Assert.Equal(new[] { 6, 6, 0, 0 }, new[] { save.P1_lifes, save.P2_lifes, save.P1_continues, save.P2_continues });
        Assert.Equal(new[] { 3, 1 }, new[] { save.P1_model, save.P2_model });
        // A relax run is not saved: shouldSaveData stays false and no PlayerPrefs key is written
        // under the save's name.
        Assert.False(gdm.shouldSaveData);
        Assert.False(PlayerPrefs.HasKey("modeRelax"));
        // The home music stops and the chosen chapter's scene, chapter3, loads.
        Assert.False(music.isPlaying);
        Assert.Equal("chapter3", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ChampionModeOpensChapterOnceNextIsUnlockedAndKeepsDifficultyRow()
    {
        GlobalDataManager gdm = Globals();
        // Chapter 3 being unlocked is what opens chapter 2 in this mode.
        PlayerPrefs.SetInt("Chapter3_Unlocked", 1);
        var (menuGO, setupGO) = ModesScene.ModePanels<ModeChampionMenu, NewChampionModeUI>();
        var menu = menuGO.GetComponent<ModeChampionMenu>();
        foreach (string f in new[] { "leftArrowGO", "rightArrowGO" }) ModesScene.Field<RectTransform>(menu, f);
        foreach (string f in new[] { "chapterTitleGO", "hardModeGO", "xtremModeGO", "championModeGO", "backGO" }) ModesScene.Field<Text>(menu, f);
        ModesScene.Field<Image>(menu, "chapterIMG_GO");
        Image padlock = ModesScene.Field<Image>(menu, "cadenasGO");
        var setup = setupGO.GetComponent<NewChampionModeUI>();
        ModesScene.SetupFields(setup);
        Text difficulty = ModesScene.Field<Text>(setup, "modeDifficulteGO");
        menuGO.SetActive(true);
        Run(0.2f);

        Assert.True(padlock.enabled);           // chapter 1 waits for Chapter2_Unlocked
        Press(KeyCode.RightArrow);
        Assert.False(padlock.enabled);          // chapter 2: Chapter3_Unlocked
        // Two Downs from the first difficulty row reach the third, which the test expects to be
        // stored as difficulty 2.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);               // CHAMPION row
        Press(KeyCode.Return);
        Assert.True(setupGO.activeSelf);
        Assert.Equal(2, gdm.modeChampionCurrentDifficulty);
        Assert.Equal(2, gdm.modeChampionCurrentChapter);
        Assert.Equal("CHAMPION MODE", difficulty.text);

        // Three Downs through the setup rows reach Start; the player count and lives are left as
        // they are.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);               // Start
        Press(KeyCode.Return);

        Assert.Equal("modeChampion", gdm.currentSaveData.Name);
        Assert.Equal(1, gdm.currentSaveData.Nb_players);
        // One player with four lives is the setup's starting choice.
        Assert.Equal(4, gdm.currentSaveData.P1_lifes);
        Assert.Equal(2, gdm.modeChampionCurrentDifficulty);
        // As in relax mode, a champion run does not turn on saving.
        Assert.False(gdm.shouldSaveData);
        Assert.Equal("chapter2", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ScoreScreenCountsBonusesIntoScoreShowsWinnerUnlocksAndGoesToNextChapter()
    {
        GlobalDataManager gdm = Globals();
        var save = new SaveData("Campagne2Player", 2);
        // P1 takes model 1 and P2 model 3; the panel animations checked below are the ones for
        // those models.
        save.SetModels(1, 3);
        save.P1_HP = 120; save.P1_fury = 30.4f; save.P1_max_combo = 7; save.P1_score = 1000; save.P1_score_max = 5000;
        save.P2_HP = 50; save.P2_fury = 0; save.P2_max_combo = 0; save.P2_score = 0; save.P2_score_max = 20000;
        gdm.currentSaveData = save;
        // With saving on, the score screen writes the save under its name before the next chapter
        // loads.
        gdm.shouldSaveData = true;
        ModesScene.ScoreScene("chapter4");
        SoundManager sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // The clip is set before the first frame, when the screen starts the end-of-chapter music.
        sound.musicEndChapter = new AudioClip { name = "end" };
        Run(0.1f);

        // At start the chapter named by nextLevelName is unlocked.
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter4_Unlocked"));
        Assert.Same(sound.musicEndChapter, sound.musiqueAudioSource.clip);
        Assert.True(GameObject.Find("Score_P1/sauvageonneAnimUI").GetComponent<Image>().enabled);
        // After 3 s the count is done. P1: 1200 + 150 + 4800 = 6150, plus the 1000 scored makes
        // 7150, and 5000 + 7150 = 12150. P2: 50 × 10 = 500, so 20000 + 500 = 20500, which makes P2
        // the winner.
        Run(3f);
        // life 120 x 10, fury 30 x 5, best combo 7 -> 4800; then all of it into the best score
        Assert.Equal(new[] { 0, 12150, 0, 20500 }, new[] { save.P1_score, save.P1_score_max, save.P2_score, save.P2_score_max });
        // After the count P1 keeps 14 fury and P2 none, and P1's HP is set to 200.
        Assert.Equal(new[] { 14f, 0f }, new[] { save.P1_fury, save.P2_fury });
        Assert.Equal(200, save.P1_HP);
        Assert.Equal(0.07f, GameObject.Find("Score_P1/FuryBar").transform.localScale.x, 4);
        Assert.True(GameObject.Find("Score_P2/talteriaAnimUI").GetComponent<Animator>().GetBool("fury"));
        Assert.False(GameObject.Find("Score_P1/sauvageonneAnimUI").GetComponent<Animator>().GetBool("fury"));
        // Only the winner's spot is checked here; no draw text blinks, and no scene has loaded
        // yet.
        Assert.True(GameObject.Find("P2WinnerEffect/spot").GetComponent<Light>().enabled);
        Assert.False(GameObject.Find("draw").GetComponent<BlinkText>().enabled);
        Assert.Equal("", SceneManager.GetActiveScene().name);

        // 4.5 s more pass before the next chapter loads, by which time the save has been written
        // as JSON under "Campagne2Player".
        Run(4.5f);
        Assert.Equal("chapter4", SceneManager.GetActiveScene().name);
        SaveData saved = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne2Player"));
        Assert.Equal(12150, saved.P1_score_max);
        Assert.Equal(14f, saved.P1_fury);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ScoreScreenInModesShowsDrawThenModeMenuOrHiScoreEntry()
    {
        // Relax, two players level: a draw, then back to the relax menu on the chapter played.
        GlobalDataManager gdm = Globals();
        var save = new SaveData("modeRelax", 2);
        // Both players at zero HP with equal best scores make a draw, and both winner spots light.
        save.P1_HP = 0; save.P2_HP = 0; save.P1_score_max = 1000; save.P2_score_max = 1000;
        gdm.currentSaveData = save;
        ModesScene.ScoreScene("chapter4");
        Run(3f);
        Assert.True(GameObject.Find("draw").GetComponent<BlinkText>().enabled);
        Assert.True(GameObject.Find("P1WinnerEffect/spot").GetComponent<Light>().enabled);
        Assert.True(GameObject.Find("P2WinnerEffect/spot").GetComponent<Light>().enabled);
        // The relax chapter is set to 3, the one before chapter4, the next level, so the menu
        // reopens on the chapter just played.
        Assert.Equal(3, gdm.modeRelaxCurrentChapter);
        Run(2f);
        Assert.Equal("modeRelax", SceneManager.GetActiveScene().name);
        // In relax mode the unlock goes to a Relax-prefixed key, and still no save is written.
        Assert.Equal(1, PlayerPrefs.GetInt("Relax4_Unlocked"));
        Assert.False(PlayerPrefs.HasKey("modeRelax"));

        // Champion, one player whose best score enters the chapter's table: the name entry.
        EngineHost.Reset();
        gdm = Globals();
        save = new SaveData("modeChampion", 1);
        save.P1_HP = 0; save.P1_score_max = 900000;
        gdm.currentSaveData = save;
        // Difficulty 1 makes the unlock key Xtrem-prefixed for chapter 6.
        gdm.modeChampionCurrentDifficulty = 1;
        ModesScene.ScoreScene("chapter6");
        // A best score of 900000 enters chapter 5's table, so after 7 s the name entry scene
        // loads, with the champion chapter set to 5, one before chapter6.
        Run(7f);
        Assert.Equal("endGameHiScore", SceneManager.GetActiveScene().name);
        Assert.True(gdm.p1reachHiScores);
        Assert.Equal(5, gdm.modeChampionCurrentChapter);
        Assert.Equal(1, PlayerPrefs.GetInt("Xtrem6_Unlocked"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HiScoreEntryTypesNameAddsItAtItsRankInChapterTableAndKeepsItForNextStart()
    {
        GlobalDataManager gdm = Globals();
        gdm.currentSaveData = new SaveData("modeChampion", 1);
        // The one model given becomes P1's, and the test expects it as the new row's avatar model.
        gdm.currentSaveData.SetModels(3);
        gdm.currentSaveData.P1_score_max = 99999;
        gdm.modeChampionCurrentChapter = 5;
        // The flag is set before the scene starts; the name entry is expected to clear it after
        // reading it.
        gdm.p1reachHiScores = true;
        GameObject table = ModesScene.NameEntryScene();
        Run(0.1f);
        LangRecords lang = gdm.GetComponent<LangRecords>();
        Assert.Equal(lang.GetLine(74), GameObject.Find("EnterYourNameUI/plz").GetComponent<Text>().text);
        Assert.False(gdm.p1reachHiScores);

        // Each letter is a key press with the menu lock waited out, typed into the InputField and
        // read back in uppercase.
        Press(KeyCode.Z);
        Press(KeyCode.O);
        Press(KeyCode.E);
        Assert.Equal("ZOE", GameObject.Find("InputField/Text").GetComponent<Text>().text);
        // Return confirms the name: the entry is gone, and the table shows with the new row first
        // in red.
        Press(KeyCode.Return);

        Assert.True(table.activeSelf);
        Assert.False(GameObject.Find("EnterYourNameUI"));
        Assert.Equal(new[] { "ZOE", "99999" }, ModesScene.Row(table.name, 1));
        Assert.Equal(Color.red, GameObject.Find(table.name + "top (1)/name").GetComponent<Text>().color);
        // The row is stored in the chapter's table keys, not the campaign's.
        Assert.Contains("\"ZOE\"", PlayerPrefs.GetString("Chapter5HiScores_top1"));
        Assert.False(PlayerPrefs.HasKey("CampaignHiScores_top1"));
        Press(KeyCode.Return);                  // the table stays 2 s
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(2f);
        // Once 2 s have passed, Return leaves for the champion menu, and P1's best score is reset
        // to 0.
        Press(KeyCode.Return);
        Assert.Equal("modeChampion", SceneManager.GetActiveScene().name);
        Assert.Equal(0, gdm.currentSaveData.P1_score_max);
        Assert.Empty(EngineHost.Exceptions);

        // After a fresh reset, the globals load chapter 5's table (index 4) from PlayerPrefs with
        // the new row at the top.
        EngineHost.Reset();
        HiScore first = Globals().chaptersHiScores[4].hiScoresTab[0];
        Assert.Equal(new object[] { "ZOE", 3, 99999 }, new object[] { first.playerName, first.avatarModel, first.score });
    }

    [Fact]
    public void LeaderboardsShowCampaignAndChapterTablesPageThroughThemAndGoBackHome()
    {
        GlobalDataManager gdm = Globals();
        HiScoreScreen screen = New("HiScoreScreen").AddComponent<HiScoreScreen>();
        foreach (string f in new[] { "cadreHiScoreGO", "cadreBtnGO", "leftArrowGO", "rightArrowGO", "hiScoresGO" }) ModesScene.Field<RectTransform>(screen, f);
        // The campaign table is the first child of hiScoresGO and chapter 3's the second; each
        // gets its 15 rows.
        Transform tables = screen.hiScoresGO.transform;
        ModesScene.Rows(New("Campaign", tables).transform, "Campaign");
        ModesScene.Rows(New("Chapter3", tables).transform, "Chapter3");
        tables.GetChild(0).gameObject.AddComponent<HiScoresCampaign>();
        tables.GetChild(1).gameObject.AddComponent<HiScoresChapter>().currentChapter = 3;
        Run(0.1f);

        // Each row shows the name and score of the same rank in the globals' tables; chapter 3 is
        // at index 2.
        for (int i = 0; i < 15; i++)
        {
            HiScore campaign = gdm.campaignHiScores.hiScoresTab[i], chapter = gdm.chaptersHiScores[2].hiScoresTab[i];
            Assert.Equal(new[] { campaign.playerName, campaign.score.ToString() }, ModesScene.Row("Campaign", i + 1));
            Assert.Equal(new[] { chapter.playerName, chapter.score.ToString() }, ModesScene.Row("Chapter3", i + 1));
        }
        Assert.False(screen.leftArrowGO.activeSelf);
        // Right slides the tables to x = -260 within 0.5 s and shows the left arrow.
        Press(KeyCode.RightArrow);
        Run(0.5f);
        Assert.Equal(-260f, tables.localPosition.x);
        Assert.True(screen.leftArrowGO.activeSelf);
        // A Right followed by a Left leaves the tables at the same -260 offset.
        Press(KeyCode.RightArrow);
        Run(0.5f);
        Press(KeyCode.LeftArrow);
        Run(0.5f);
        Assert.Equal(-260f, tables.localPosition.x);

        // Down moves the frame from the tables to the button, and Return loads "home".
        Press(KeyCode.DownArrow);
        Assert.True(screen.cadreBtnGO.activeSelf);
        Assert.False(screen.cadreHiScoreGO.activeSelf);
        Press(KeyCode.Return);
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GameOverWaitsThenConfirmDeletesCampaignSaveForgetsGameAndQuits()
    {
        GlobalDataManager gdm = Globals();
        gdm.currentSaveData = new SaveData("Campagne1Player", 1);
        // The campaign save is written to PlayerPrefs under its name, so its deletion can be
        // checked.
        gdm.currentSaveData.SaveCurrentState();
        gdm.shouldSaveData = true;
        GameOver gameOver = New("GameOver").AddComponent<GameOver>();
        gameOver.music = new AudioClip { name = "gameOver" };
        Run(0.1f);
        Assert.Same(gameOver.music, GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>().clip);

        Press(KeyCode.Return);                  // refused for 2.5 s
        Assert.False(EngineHost.QuitRequested);
        Assert.True(PlayerPrefs.HasKey("Campagne1Player"));
        // After 2.5 s, Return deletes that key, clears the current save and the save flag, and
        // requests quit.
        Run(2.5f);
        Press(KeyCode.Return);

        Assert.False(PlayerPrefs.HasKey("Campagne1Player"));
        Assert.Null(gdm.currentSaveData);
        Assert.False(gdm.shouldSaveData);
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DemoScreenMakesADemoSaveForTheChosenPlayersAndActivatesTheLevel()
    {
        GlobalDataManager gdm = Globals();
        // The camera stays inactive until its fields and the DemoUI are in place.
        CameraDemo camera = MainCamera(false).AddComponent<CameraDemo>();
        camera.ground2 = New("ground2");
        camera.nextLevelName = "level1_2";
        camera.homeMusic = new AudioClip { name = "home" };
        camera.spotOff = new AudioClip { name = "spotOff", length = 1f };
        camera.charaSelectMusic = new AudioClip { name = "charaSelect" };
        camera.scrollingGameObjects = new[] { New("titleBG") };
        camera.scrollingGameObjects[0].AddComponent<ScrollVerticalMainMenu>();
        DemoUI demo = New("DemoUI").AddComponent<DemoUI>();
        Text p1 = ModesScene.Field<Text>(demo, "p1txtGO");
        Text p2 = ModesScene.Field<Text>(demo, "p2txtGO");
        RectTransform arrow = ModesScene.Field<Text>(demo, "arrowGO").GetComponent<RectTransform>();
        p1.color = Color.red;
        camera.gameObject.SetActive(true);
        Run(0.2f);
        // Up makes a one-player demo save; P1's text stays red and the arrow stays at x 0.
        Press(KeyCode.UpArrow);
        Assert.Equal(("demo", 1), (gdm.currentSaveData.Name, gdm.currentSaveData.Nb_players));
        Assert.Equal((Color.red, Color.white, 0f), (p1.color, p2.color, arrow.localPosition.x));
        // Right selects two players: P2's text turns red, P1's turns white, and the arrow moves to
        // x 500.
        Press(KeyCode.RightArrow);
        Assert.Equal((Color.white, Color.red, 500f), (p1.color, p2.color, arrow.localPosition.x));
        Assert.Equal("", SceneManager.GetActiveScene().name);
        // Return fixes two players with models 1 and 2 and loads the camera's nextLevelName.
        Press(KeyCode.Return);

        SaveData save = gdm.currentSaveData;
        Assert.Equal(("demo", 2, 1, 2), (save.Name, save.Nb_players, save.P1_model, save.P2_model));
        Assert.Equal("level1_2", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }
}
