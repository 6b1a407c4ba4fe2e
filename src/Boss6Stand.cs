using UnityEngine;

/// <summary>
/// On exit, picks the dash direction from the boss's position: DashState 1 if the wrapper's x is
/// above 1.5, otherwise 2; Boss6Run reads this value.
/// </summary>
public class Boss6Stand : StateMachineBehaviour
{
    Boss6StateMachine boss6;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.GetComponent<Boss6StateMachine>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (boss6.WrapperPosition.x > 1.5f)
        {
            boss6.DashState = 1;
        } else
        {
            boss6.DashState = 2;
        }
    }
}
