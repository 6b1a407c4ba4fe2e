// The start's scene layout: what the first scene of the Unity project would hold (objects, names,
// components and inspector values), created here because scenes are engine assets.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class FirstScene
{
    // The objects every later scene finds by name: "SoundManager", "GlobalDataManager", "FadeBG".
    public static GameObject LayOutGlobals()
    {
        GameObject sound = new GameObject("SoundManager");
        sound.SetActive(false);
        new GameObject("Musique").AddComponent<AudioSource>().transform.parent = sound.transform;
        new GameObject("SoundEffect").AddComponent<AudioSource>().transform.parent = sound.transform;
        sound.AddComponent<SoundManager>();
        sound.SetActive(true);

        GameObject global = new GameObject("GlobalDataManager");
        global.SetActive(false);
        global.AddComponent<GlobalDataManager>();
        LangRecords lang = global.AddComponent<LangRecords>();
        lang.FR_asset = LangFile("FR");
        lang.EN_asset = LangFile("EN");
        lang.TR_asset = LangFile("TR");
        lang.DE_asset = LangFile("DE");
        global.AddComponent<EnemiesModel>();
        global.AddComponent<PopArrow>().arrowGO = new GameObject("arrow");
        global.AddComponent<ComboBuffer>().comboBufferForP1 = true;
        global.AddComponent<ComboBuffer>().comboBufferForP1 = false;
        global.SetActive(true);

        Image fade = new GameObject("FadeBG").AddComponent<Image>();
        fade.color = Color.black;
        return global;
    }

    public static TextAsset LangFile(string language)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Lang", language + ".txt")));
    }

    // The splash: the globals, then the SplashScreen with its intro clip.
    public static SplashScreen LayOutSplash()
    {
        LayOutGlobals();
        SplashScreen splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
        splash.musiqueIntro = new AudioClip { name = "intro" };
        return splash;
    }
}
