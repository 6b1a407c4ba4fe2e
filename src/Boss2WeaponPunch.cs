/*
 * Handles boss 2's weapon punch Animator state. It flags the hit as a knock-down and keeps
 * IsPunching cleared on every unpaused frame, so the punch does not restart. On exit it restarts
 * the phase 1 cooldown and re-enables the trigger handler that Boss2WeaponPunchStart switched off.
 */
using UnityEngine;

public class Boss2WeaponPunch : StateMachineBehaviour
{
    Boss2StateMachine boss2;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
	    boss2 = animator.GetComponent<Boss2StateMachine>();
        boss2.IsAttackingKnockDown = true;
        boss2.IsPunching = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (boss2.IsPaused) {
            return;
        }

        boss2.IsPunching = false;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss2._attackCDPhase1 = boss2.timerCDPhase1;
        boss2.GetComponent<EnemyTriggerHandler>().enabled = true;
        boss2.IsPunching = false;
        
    }
}
