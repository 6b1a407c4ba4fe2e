/*
 * Counter-attack startup freezes the fifth boss, turns off its hurt box so it cannot be hit, and
 * stops root motion. IsControllable is forced true on entry, on every unpaused update and on exit.
 * Boss5CounterAttackRecover restores the other settings.
 */
using UnityEngine;

public class Boss5CounterAttackStartup : StateMachineBehaviour
{
    Boss5StateMachine boss5;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss5 = animator.GetComponent<Boss5StateMachine>();

        boss5.PositionFrozen = true;
        boss5.HurtBoxTrigger.enabled = false;

        boss5.CharAnimator.applyRootMotion = false;

        boss5.IsControllable = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (boss5.IsPaused)
            return;

        boss5.IsControllable = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss5.IsControllable = true;
    }
}
