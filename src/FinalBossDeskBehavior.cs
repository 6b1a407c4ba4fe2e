/*
 * Destroys the animated GameObject as soon as its animator leaves this state.
 */
using UnityEngine;

public class FinalBossDeskBehavior : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
