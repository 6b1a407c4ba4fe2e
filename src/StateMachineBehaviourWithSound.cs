using UnityEngine;

/// <summary>
/// Base of the animator states that play a sound when they start: on enter, sound plays once on
/// the effect source after delay seconds. Derived states call base.OnStateEnter. No sound is
/// played when sound is empty.
/// </summary>
public class StateMachineBehaviourWithSound : StateMachineBehaviour
{
    public AudioClip sound;
    public float delay;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (sound != null)
        {
            SoundManager soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            soundManager.PlayDelayedSoundEffect(sound, delay, 1f);
        }
    }
}
