/*
 * Keeps IsAttackingKnockDown off while the punch's active state plays. The boss's Update turns it
 * back on every unpaused frame, so it is cleared on each state update as well as on entry.
 */
using UnityEngine;

public class BossGeneralPunchActive : StateMachineBehaviour {
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
        bossGeneral.IsAttackingKnockDown = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral.IsAttackingKnockDown = false;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
