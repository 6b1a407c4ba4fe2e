/*
 * Moves the boss slowly forward during its vertical spin and, on exit, restarts the spin
 * cooldowns.
 */
using UnityEngine;

public class Boss5VerticalSpin : StateMachineBehaviour {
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

		// Root motion is off, so only this moves the boss: 2 units per second toward the entry
		// side, slower than the horizontal spin.
		boss5.WrapperTranslate (sign*Time.deltaTime*2f, 0f, 0f);
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.timerVerticalSpinCD = boss5._verticalSpinCD;
		// Holds off the horizontal spin for at least half a vertical cooldown: with the default 5,
		// a horizontal timer of 1 becomes 2.5.
		if (boss5.timerHorizontalSpinCD < boss5._verticalSpinCD*0.5f) {
			boss5.timerHorizontalSpinCD = boss5._verticalSpinCD*0.5f;
		}
	}
}
