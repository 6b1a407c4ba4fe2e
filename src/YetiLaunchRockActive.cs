/*
 * Entering the throw plays the swish through the SoundManager object found by name, then clears
 * "yetiLaunchRockActive", which Boss4StateMachine set, so the bool does not stay set after the
 * throw starts.
 */
using UnityEngine;

public class YetiLaunchRockActive : StateMachineBehaviour
{
    public AudioClip swish;
    SoundManager soundManager;

    // OnStateEnter is caldeled when entering a state.
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundManager.PlayDelayedSoundEffect(swish, 0f, 1f);

        animator.SetBool("yetiLaunchRockActive", false);
    }
}
