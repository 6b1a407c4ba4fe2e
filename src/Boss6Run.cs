using UnityEngine;

/// <summary>
/// Runs the dash. It faces right when DashState is 1 and left otherwise, and moves at 3× speed in
/// that direction. Past wrapper x -3.5 or 4.5 it sets kicking and resets the special-move timers.
/// Exit stops the boss and clears DashState.
/// </summary>
public class Boss6Run : StateMachineBehaviour
{
    Boss6StateMachine boss6;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.GetComponent<Boss6StateMachine>();
        boss6.PositionFrozen = true;
        boss6.PositionRight = boss6.DashState == 1;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (boss6.IsPaused)
        {
            return;
        }

        boss6.VitesseY = 0;
        boss6.VitesseX = boss6.DashState == 1 ? Lib.Config.speed * 3 : -Lib.Config.speed * 3;
        if (boss6.WrapperPosition.x < -3.5f || boss6.WrapperPosition.x > 4.5f)
        {
            boss6.IsKicking = true;
            boss6.resetAllTimers();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6.VitesseX = 0;
        boss6.VitesseY = 0;
        boss6.DashState = 0;
    }
}
