/*
 * Lays out and plays the ending cutscenes. EndingScene builds the globals with a chosen save,
 * player count, models and P1 best score. It builds characters whose "animator" object carries the
 * scripts passed in, and an ending camera whose fields are set while it is inactive; the campaign
 * opening cutscene test uses the same helpers. Each EndingsTests test runs simulated time. It then
 * checks the next level the ending picks, the dialogue typed into the chat, positions and lights,
 * and the scene finally loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// The ending scenes: a main camera, a character prefab (kept under an inactive holder, as an asset
// would be), the HUD objects CameraMoves finds and the "epilogue" overlay.
public static class EndingScene
{
    public static GlobalDataManager Globals(string saveName, int players, int modelP1, int modelP2, int scoreP1)
    {
        // modeRelaxCurrentChapter is set to 9 here. The tests pair a 500000 best score with
        // hi-score outcomes and 10 with none.
        GlobalDataManager gdm = SceneParts.Globals();
        gdm.currentSaveData = new SaveData(saveName, players);
        gdm.currentSaveData.SetModels(modelP1, modelP2);
        gdm.currentSaveData.P1_score_max = scoreP1;
        gdm.modeRelaxCurrentChapter = 9;
        return gdm;
    }

    // A character: wrapper with its triggers and shadow, "animator" holding the scripts given.
    public static GameObject Character(string name, Transform holder, System.Action<GameObject> scripts)
    {
        // The wrapper goes under holder when one is given, else at the scene root. The scripts
        // callback runs last, on the animator object, after its base components are added.
        GameObject wrapper = New(name, holder);
        wrapper.AddComponent<Rigidbody2D>();
        wrapper.AddComponent<BoxCollider2D>();
        BareParts(wrapper);
        GameObject animator = New("animator", wrapper.transform);
        animator.AddComponent<Animator>();
        animator.AddComponent<SpriteRenderer>();
        animator.AddComponent<BoxCollider2D>();
        animator.AddComponent<Rigidbody2D>();
        scripts(animator);
        return wrapper;
    }

    // A hero in a cutscene: its PlayableChar (off unless the camera's player) and CinematicChar.
    public static void Hero(GameObject a, bool playable)
    {
        // CinematicChar is added and left on; only PlayableChar depends on the flag.
        a.AddComponent<PlayableChar>().enabled = playable;
        a.AddComponent<CinematicChar>();
    }

    // An enemy in a cutscene: its fighting AI asleep, an EnemyCinematic.
    public static GameObject Extra(string name) => Character(name, null, a =>
    {
        // The fighting AI is added but disabled, so EnemyCinematic is the only enemy script
        // running.
        a.AddComponent<EnemyStateMachine>().enabled = false;
        a.AddComponent<EnemyCinematic>();
    });

    // A rasta whose controller goes back to idle (EnemyIdle) when a jump or a stand-up ends.
    public static GameObject Rasta(int i)
    {
        GameObject rasta = Extra("rasta" + i);
        Animator animator = rasta.GetComponentInChildren<Animator>();
        // EnemyIdle runs in idle, and BackToIdle ends rasta_jumpPray and standUp by returning to
        // idle.
        animator.AddStateBehaviour("idle", new EnemyIdle());
        animator.AddStateBehaviour("rasta_jumpPray", new BackToIdle());
        animator.AddStateBehaviour("standUp", new BackToIdle());
        return rasta;
    }

    class BackToIdle : StateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo info, int layer)
        {
            // normalizedTime reaches 1 at the end of the state's first pass, so the state is left
            // after one play.
            if (info.normalizedTime >= 1f) animator.Play("idle");
        }
    }

    // Waits for Lang line n to be typed; a punch press shows it whole, a second one goes on.
    public static void Say(Text chat, int n)
    {
        string line = Line(n);
        // The wait accepts a partly typed line: with the line "Hallo", a chat text of "Hal"
        // already passes. The first A finishes the typing, and the second moves on.
        RunUntil(() => chat.enabled && chat.text.Length > 0 && line.StartsWith(chat.text));
        ModesScene.Press(KeyCode.A);
        Assert.Equal(line, chat.text);
        ModesScene.Press(KeyCode.A);
    }

    // Lays out an ending around camera script T (added inactive; setFields runs before Awake).
    public static T Ending<T>(System.Action<T> setFields) where T : CameraMoves
    {
        // The holder is inactive so the single "player" prefab stays out of the scene; all three
        // hero fields point to it.
        Transform holder = New("prefabs", null, false).transform;
        GameObject player = Character("player", holder, a => Hero(a, true));
        Transform ui = New("UI").transform;    // child 1: player 2's HUD
        New("P1", ui);
        New("P2", ui);
        Ui<Image>("goImg");
        Fade(Color.black);
        GameObject epilogue = New("epilogue");
        epilogue.AddComponent<Image>().color = Color.black;
        epilogue.AddComponent<FadeBG>().enabled = false;
        Ui<Text>("text", epilogue.transform);

        GameObject cam = MainCamera();
        // The camera is inactive while T is added and its fields are set, so T's Awake sees them
        // when it is activated at the end.
        cam.SetActive(false);
        cam.AddComponent<AudioSource>();
        T ending = cam.AddComponent<T>();
        ending.sauvageonneObj = ending.vikingObj = ending.perso3Obj = player;
        // T must declare a public instance field named epilogue; otherwise GetField returns null
        // and this line throws.
        typeof(T).GetField("epilogue").SetValue(ending, epilogue);
        setFields(ending);
        cam.SetActive(true);
        return ending;
    }
}

public class EndingsTests : EngineTest
{
    [Fact]
    public void EpilogueUnlocksChapter10AndOpensPlayer1HeroEnding()
    {
        // A one-player campaign with model 2, and music named level9_3 playing.
        EndingScene.Globals("Campagne1Player", 1, 2, 0, 0);
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        music.clip = new AudioClip { name = "level9_3" };
        music.Play();
        MainCamera();
        GameObject epilogue = New("Epilogue");
        epilogue.AddComponent<Epilogue>();
        GameObject fade = New("FadeBG", epilogue.transform);
        fade.AddComponent<Image>().color = Color.black;
        fade.AddComponent<FadeBG>();
        Run(1.5f);

        // Within 1.5 s the epilogue stores Chapter10_Unlocked, stops the music and clears the
        // fade. After Return, 2 s still leave no scene loaded, and one more second loads the
        // Staekar ending.
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter10_Unlocked"));
        Assert.False(music.isPlaying);
        Assert.Equal(0f, fade.GetComponent<Image>().color.a);
        ModesScene.Press(KeyCode.Return);
        Run(2f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(1f);
        Assert.Equal("cutSceneEndGameStaekar", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FenraroEndingPlaysThenRelaxHiScoreLeadsToNameEntry()
    {
        // A single player with a 500000 best score. The ending picks endGameHiScore and removes
        // the UI object, and 34 s later it loads that scene with p1reachHiScores set.
        GlobalDataManager gdm = EndingScene.Globals("modeRelax", 1, 2, 0, 500000);
        CameraEndGame_Fenraro ending = EndingScene.Ending<CameraEndGame_Fenraro>(e => e.staekarsWrapperGO = New("staekars"));
        Run(1f);
        Assert.Equal("endGameHiScore", ending.nextLevelName);
        // Find returns null for a missing object, which converts to false.
        Assert.False(GameObject.Find("UI"));
        Run(30f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(4f);
        Assert.Equal("endGameHiScore", SceneManager.GetActiveScene().name);
        Assert.True(gdm.p1reachHiScores);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FenraroEndingInTwoPlayerGameLeadsToPartnerEnding()
    {
        // With player 2 on model 3, the Fenraro ending leads to Talteria's ending.
        EndingScene.Globals("modeRelax", 2, 2, 3, 0);
        var fenraro = EndingScene.Ending<CameraEndGame_Fenraro>(e => e.staekarsWrapperGO = New("staekars"));
        Run(0.2f);
        Assert.Equal("cutSceneEndGameTalteria", fenraro.nextLevelName);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AllevikEndingDialogueSkippedByPressesThenHiddenEndingForCampaign()
    {
        EndingScene.Globals("Campagne1Player", 1, 1, 0, 500000);
        Text chat = Chat(4);
        var ending = EndingScene.Ending<CameraEndGame_Allevik>(e => { });
        GameObject[] rastas = ending.rastasGO = new GameObject[4];   // characters need the camera
        for (int i = 0; i < 4; i++) rastas[i] = EndingScene.Rasta(i);
        Run(0.2f);
        Assert.Equal("cutSceneHiddenEnding", ending.nextLevelName);
        for (int n = 138; n <= 146; n++) EndingScene.Say(chat, n);   // the rastas jump between the batches
        Assert.False(chat.enabled);
        Run(1f);                                // they slide out of the scene
        // The first rasta's x is compared to -1.8 to one decimal place.
        Assert.Equal(-1.8f, rastas[0].transform.position.x, 1);
        Run(12f);
        Assert.Equal("cutSceneHiddenEnding", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TalteriaEndingDialogueSkippedByPressesThenChampionMenu()
    {
        // Model 3 in modeChampion with a best score of 10: the ending returns to modeChampion and
        // sets no hi-score.
        GlobalDataManager gdm = EndingScene.Globals("modeChampion", 1, 3, 0, 10);
        Text chat = Chat(4);
        Light light = New("FlickerLight", New("lights_endGameTalteria").transform).AddComponent<Light>();
        // The flicker script starts disabled, and the asserts below still expect it off with
        // intensity 1 after the dialogue.
        light.gameObject.AddComponent<FlickerLightCutSceneTalteria>().enabled = false;
        var ending = EndingScene.Ending<CameraEndGame_Talteria>(e => { });
        // Talteria and the guard are assigned after Ending has activated the camera, and her walk
        // state gets DoctorTalteriaWalk.
        ending.talteriaGO = EndingScene.Character("talteria", null, a => EndingScene.Hero(a, false));
        CinematicChar talteria = ending.talteriaGO.GetComponentInChildren<CinematicChar>();
        talteria.CharAnimator.AddStateBehaviour("doctor_talteria_walk", new DoctorTalteriaWalk());
        talteria.PositionRight = true;          // she starts facing right
        GameObject gardien = ending.gardienGO = EndingScene.Extra("gardien");
        Run(0.2f);
        Assert.Equal("modeChampion", ending.nextLevelName);
        Assert.False(gdm.p1reachHiScores);
        EndingScene.Say(chat, 116);
        Assert.Equal(0f, talteria.WrapperPosition.x, 1);   // she walked right, then back
        Assert.True(talteria.PositionRight);
        for (int n = 117; n <= 120; n++) EndingScene.Say(chat, n);   // she walks and writes between them
        Animator guard = gardien.GetComponentInChildren<Animator>();
        Assert.Equal(0.05f, guard.GetFloat("punchSpeedMultiplier"));
        Assert.True(guard.GetCurrentAnimatorStateInfo(0).IsName("gard_crossedArms"));
        Assert.False(light.GetComponent<FlickerLightCutSceneTalteria>().enabled);
        Assert.Equal(1f, light.intensity);
        Run(7f);
        Assert.Equal("modeChampion", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HiddenEndingPlaysThenTheEndWhenNoScoreQualifies()
    {
        GlobalDataManager gdm = EndingScene.Globals("Campagne1Player", 1, 1, 0, 10);
        // redEyes starts with its renderer off and dramaClip is named drama; both are set through
        // setFields before the camera wakes.
        CameraHiddenEnding ending = EndingScene.Ending<CameraHiddenEnding>(e =>
        {
            e.redEyesGO = New("redEyes");
            e.redEyesGO.AddComponent<SpriteRenderer>().enabled = false;
            e.dramaClip = new AudioClip { name = "drama" };
        });
        New("Directional light").AddComponent<Light>();
        Run(1f);
        Assert.Equal("theEnd", ending.nextLevelName);
        Run(51f);                               // the light dims, the camera pans down then right
        Assert.True(ending.redEyesGO.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(gdm.GetComponent<LangRecords>().GetLine(121).ToUpper(), GameObject.Find("epilogue/text").GetComponent<Text>().text);
        Assert.Equal(new Vector3(5.47f, -11.7f, 0f), Camera.main.transform.position);
        Assert.False(GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(3f);
        Assert.Equal("theEnd", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }
}
