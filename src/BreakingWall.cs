/*
 * Turns two externally set fields into effects. A non-zero secousse triggers one camera shake and
 * is then reset to 0. Each change of soundPhase plays the hit clip for 1 or 2 and the break clip
 * for 3.
 */
using UnityEngine;

public class BreakingWall : MonoBehaviour
{
    [HideInInspector]
    public float soundPhase;
    public bool broken;
    public float secousse;
    public AudioClip soundHit;
    public AudioClip soundBreak;
    private CameraEffects cameraEffects;
    private float oldSoundPhase;
    private SoundManager  soundManager;

    // Use this for initialization
    void Start()
    {
        cameraEffects = Camera.main.GetComponent<CameraEffects>();
    }

    // Update is called once per frame
    void Update()
    {
        if (secousse != 0)
        {
            cameraEffects.CameraShake(0.01f, secousse);
            secousse = 0;
        }

        // Comparing with oldSoundPhase plays each value once until it changes; e.g. going from 1
        // to 2 plays the hit clip twice in total, and any other value is only recorded.
        if(soundPhase != oldSoundPhase)
        {
        oldSoundPhase = soundPhase;
        
        if (soundPhase == 1 || soundPhase == 2)
        {
            soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

            if (soundHit != null)
            {
                soundManager.PlayDelayedSoundEffect(soundHit, 0f, 1f);
            }
        }
        else if (soundPhase == 3)
        {
            soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

            if (soundBreak != null)
            {
                soundManager.PlayDelayedSoundEffect(soundBreak, 0f, 1f);
            }
        }
        }
    }
}
