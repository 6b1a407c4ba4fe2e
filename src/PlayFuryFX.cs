/*
 * Plays soundFX three times, 0.4 s apart, then stays quiet. Phases 0, 2 and 4 play the clip and
 * schedule NextPhase, odd phases wait, and phase 5 matches no case.
 */
using UnityEngine;

public class PlayFuryFX : MonoBehaviour {

    public AudioClip soundFX;
    private SoundManager soundManager;

    int phase = 0;

    void Update()
    {
        switch (phase)
        {
            case 0:
                soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
                soundManager.PlayDelayedSoundEffect(soundFX, 0f, 1f);
                phase++;
                Invoke("NextPhase", 0.4f);
                break;

            case 2:
                soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
                soundManager.PlayDelayedSoundEffect(soundFX, 0f, 1f);
                phase++;
                Invoke("NextPhase", 0.4f);
                break;

            case 4:
                soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
                soundManager.PlayDelayedSoundEffect(soundFX, 0f, 1f);
                phase++;
                Invoke("NextPhase", 0.4f);
                break;

      }

    }

    /// <summary>
    /// Each call moves a waiting odd phase to the next even one.
    /// </summary>
    void NextPhase()
    {
        CancelInvoke("NextPhase");
        phase++;
    }
}
