/*
 * Freezes the boss during the spin wind-up; while PositionFrozen is set, neither spin check in
 * Boss5StateMachine starts a spin.
 */
using UnityEngine;

public class Boss5SpinStartup : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		boss5.PositionFrozen = true;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}
}
