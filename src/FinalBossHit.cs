/*
 * Entering the hit state resets the animator's jumpLoop parameter to 0.
 */
using UnityEngine;

public class FinalBossHit : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("jumpLoop", 0);
    }
}
