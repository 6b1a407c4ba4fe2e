/*
 * Lays out the globals, starts music at volume 0.7 and runs it one frame. It then schedules a hurt
 * effect 0.5 s ahead and a null clip with no delay, and starts a music fade-out. At 0.45 s nothing
 * has played and the volume is partly down. At 0.55 s only the hurt clip has played once. By 1 s
 * the music has stopped and its volume is back to 0.7.
 */
using UnityEngine;
using Xunit;

public class SoundManagerTests : EngineTest
{
    [Fact]
    public void DelayedSoundStartsAfterItsDelayAndMusicFadesOutThenGetsItsVolumeBack()
    {
        FirstScene.LayOutGlobals();
        SoundManager soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        AudioSource effects = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        AudioClip hurt = new AudioClip { name = "hurt" };
        music.clip = new AudioClip { name = "forest" };
        music.volume = 0.7f;
        music.Play();
        // The music must already be playing when the fade starts, or the fade would act on a
        // source that is not playing.
        EngineHost.Frame();

        soundManager.PlayDelayedSoundEffect(hurt, 0.5f, 1f);
        // A null clip must play nothing and throw nothing: the one-shot list later holds only the
        // hurt clip, and the exception list stays empty.
        soundManager.PlayDelayedSoundEffect(null, 0f, 1f);
        soundManager.MusicFadeOut();
        Run(0.45f);
        Assert.Empty(effects.oneShots);
        // The volume sits strictly between zero and its starting 0.7, so the fade is under way.
        Assert.InRange(music.volume, 0.01f, 0.69f);
        Assert.True(music.isPlaying);

        Run(0.1f);
        Assert.Equal(new[] { hurt }, effects.oneShots);
        Run(0.45f);
        Assert.False(music.isPlaying);
        Assert.Equal(0.7f, music.volume);
        Assert.Empty(EngineHost.Exceptions);
    }
}
