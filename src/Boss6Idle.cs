using UnityEngine;

/// <summary>
/// Flags the boss as idle while in this state, and on entry clears the hit and position-freeze
/// flags and zeroes jumpForceY.
/// </summary>
public class Boss6Idle : StateMachineBehaviour
{
    Boss6StateMachine boss6;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.GetComponent<Boss6StateMachine>();
        boss6.IsIdle = true;
        boss6.IsHit = false;
        boss6.PositionFrozen = false;
        animator.SetFloat("jumpForceY", 0);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6.IsIdle = false;
    }
}
