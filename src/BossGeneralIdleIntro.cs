/*
 * Animator state behaviour for the boss's intro idle. On entry and on every unpaused frame, it
 * keeps ShadowPosition at the wrapper position plus the local transform offset. It also switches
 * root motion off on each of those frames. Leaving the state clears IsIdle.
 */
using UnityEngine;

public class BossGeneralIdleIntro : StateMachineBehaviour {
    private CameraMoves cameraMoves;
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
        bossGeneral.ShadowPosition = bossGeneral.WrapperPosition + bossGeneral.transform.localPosition;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (bossGeneral.IsPaused) {
            return;
        }
        bossGeneral.CharAnimator.applyRootMotion = false;
        bossGeneral.ShadowPosition = bossGeneral.WrapperPosition + bossGeneral.transform.localPosition;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (bossGeneral != null) {
            bossGeneral.IsIdle = false;
        }
    }
}
