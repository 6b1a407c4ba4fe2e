using UnityEngine;

/// <summary>
/// A bank of a character's cries and swishes. Each Play method picks a random clip of its own
/// array and plays it through SoundManager.PlayDelayedSoundEffect after delay seconds; an empty
/// array plays nothing. audioSwishes and audioNormalHurts are also read directly by callers.
/// </summary>
public class SoundFXManager : MonoBehaviour
{
    public AudioClip[] audioSwishes;
    public AudioClip[] audioNormalHurts;
    public AudioClip[] audioKnockDownHurts;
    public AudioClip[] audioPowerfulHurts;
    public AudioClip[] audioDie;

    public void PlayNormalHurt(float delay = 0f)
    {
        PlayRandom(audioNormalHurts, delay);
    }

    public void PlayKnockDownHurts(float delay = 0f)
    {
        PlayRandom(audioKnockDownHurts, delay);
    }

    public void PlayPowerfulHurts(float delay = 0f)
    {
        PlayRandom(audioPowerfulHurts, delay);
    }

    public void PlayAudioDie(float delay = 0f)
    {
        PlayRandom(audioDie, delay);
    }

    void PlayRandom(AudioClip[] clips, float delay)
    {
        if (clips == null || clips.Length == 0)
        {
            return;
        }
        // Random.Range with ints leaves out the upper bound, so every index can come up.
        AudioClip clip = clips[Random.Range(0, clips.Length)];
        GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayDelayedSoundEffect(clip, delay, 1f);
    }
}
