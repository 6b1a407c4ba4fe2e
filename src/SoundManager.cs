using System.Collections;
using UnityEngine;

/// <summary>
/// Music and sound effects, on the object "SoundManager": child 0 "Musique" holds the music
/// AudioSource and child 1 "SoundEffect" the effect AudioSource. The first one created is kept
/// across scene loads; a second one removes itself at once, so every scene finds the kept one by
/// name.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip menuSelect;
    public AudioClip menuApply;
    public AudioClip menuBack;

    public AudioClip transitionVinyl;
    public AudioClip bouclePreBoss;
    public AudioClip bossMusic;
    public AudioClip musicEndChapter;
    public AudioClip GOsoundEffect;
    public AudioClip hitTheGround;
    public AudioClip dialog;
    public AudioClip[] splashes;

    [HideInInspector]
    public AudioSource musiqueAudioSource;
    [HideInInspector]
    public AudioSource soundEffectAudioSource;

    // CameraStage_5_1 starts the next music 1 s after MusicFadeOut, so the fade ends before that.
    const float musicFadeOutDuration = 0.8f;

    static SoundManager keptSoundManager;

    void Awake()
    {
        if (keptSoundManager != null && keptSoundManager != this)
        {
            // Destroy only takes effect at the end of the frame: deactivated, the copy is no
            // longer found by GameObject.Find in the meantime.
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        keptSoundManager = this;
        DontDestroyOnLoad(gameObject);

        musiqueAudioSource = transform.GetChild(0).GetComponent<AudioSource>();
        soundEffectAudioSource = transform.GetChild(1).GetComponent<AudioSource>();
    }

    public void PlayMenuSelect()
    {
        PlayDelayedSoundEffect(menuSelect);
    }

    public void PlayMenuApply()
    {
        PlayDelayedSoundEffect(menuApply);
    }

    public void PlayMenuBack()
    {
        PlayDelayedSoundEffect(menuBack);
    }

    /// <summary>
    /// Plays clip once on the effect source after delay seconds, its volume scaled by volume.
    /// One-shots overlap, and they follow the effect source's volume and mute.
    /// </summary>
    public void PlayDelayedSoundEffect(AudioClip clip, float delay = 0f, float volume = 1f)
    {
        if (clip == null)
        {
            return;
        }
        if (delay > 0f)
        {
            StartCoroutine(PlaySoundEffectAfter(clip, delay, volume));
        }
        else
        {
            soundEffectAudioSource.PlayOneShot(clip, volume);
        }
    }

    IEnumerator PlaySoundEffectAfter(AudioClip clip, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        soundEffectAudioSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Lowers the music to silence, stops it and puts its volume back for the next music.
    /// </summary>
    public void MusicFadeOut()
    {
        StartCoroutine(FadeOutMusic());
    }

    IEnumerator FadeOutMusic()
    {
        float volume = musiqueAudioSource.volume;
        float elapsed = 0f;
        while (elapsed < musicFadeOutDuration)
        {
            yield return null;
            elapsed += Time.deltaTime;
            musiqueAudioSource.volume = volume * Mathf.Max(0f, 1f - elapsed / musicFadeOutDuration);
        }
        musiqueAudioSource.Stop();
        musiqueAudioSource.volume = volume;
    }
}
