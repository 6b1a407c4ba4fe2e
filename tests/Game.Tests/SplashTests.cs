/*
 * Lays out the splash scene and follows it through run time. At 1 s the intro clip is playing and
 * the fade is almost opaque. After about 100 more seconds the fade is fully clear, and 3 s later
 * it is turning opaque again. The scene switches to nbPlayers only after a further 101 s, when the
 * fade is fully opaque and the music is still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashTests : EngineTest
{
    [Fact]
    public void SplashPlaysIntroFadesInAndOutThenActivatesNbPlayers()
    {
        SplashScreen splash = FirstScene.LayOutSplash();
        Image fade = GameObject.Find("FadeBG").GetComponent<Image>();
        // The music source is the SoundManager's first child.
        AudioSource music = GameObject.Find("SoundManager").transform.GetChild(0).GetComponent<AudioSource>();

        Run(1f);
        Assert.Same(splash.musiqueIntro, music.clip);
        Assert.True(music.isPlaying);
        Assert.InRange(fade.color.a, 0.98f, 0.995f);

        Run(100f);
        Assert.Equal(0f, fade.color.a);
        Run(3f);
        Assert.InRange(fade.color.a, 0f, 0.05f);
        // After the fade out, the scene has not changed yet.
        Assert.Equal("", SceneManager.GetActiveScene().name);

        Run(99f);
        // The scene still has not changed 99 s later; the switch comes only in the next 2 s.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(2f);
        Assert.Equal(1f, fade.color.a);
        Assert.Equal("nbPlayers", SceneManager.GetActiveScene().name);
        Assert.True(music.isPlaying);
        Assert.Empty(EngineHost.Exceptions);
    }
}
