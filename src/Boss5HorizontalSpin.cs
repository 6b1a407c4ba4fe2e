/*
 * Moves the boss sideways during its horizontal spin and, on exit, restarts the spin cooldowns.
 */
using UnityEngine;

public class Boss5HorizontalSpin : StateMachineBehaviour {
	Boss5StateMachine boss5;
	float sign;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		sign = boss5.PositionRight ? 1f : -1f;

		boss5.CharAnimator.applyRootMotion = false;
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (boss5.IsPaused)
			return;

		// Root motion is off, so only this moves the boss: 3.5 units per second toward the side
		// fixed at entry.
		boss5.WrapperTranslate (sign*Time.deltaTime*3.5f, 0f, 0f);
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.timerHorizontalSpinCD = boss5._horizontalSpinCD;
		// Holds off the vertical spin for at least half a horizontal cooldown: with the default 5,
		// a vertical timer of 1 becomes 2.5.
		if (boss5.timerVerticalSpinCD < boss5._horizontalSpinCD*0.5f) {
			boss5.timerVerticalSpinCD = boss5._horizontalSpinCD*0.5f;
		}
	}
}
