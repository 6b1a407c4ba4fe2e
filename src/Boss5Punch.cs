/*
 * Ends a punch by restarting the slash cooldown and delaying both spins.
 */
using UnityEngine;

public class Boss5Punch : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		boss5.IsPunching = false;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.TimerSlashCD = boss5._slashCD;
		// Each spin timer is raised to half of the other spin's cooldown; with both at the default
		// 5, that is 2.5 seconds.
		if (boss5.timerHorizontalSpinCD < boss5._verticalSpinCD*0.5f) {
			boss5.timerHorizontalSpinCD = boss5._verticalSpinCD*0.5f;
		}
		if (boss5.timerVerticalSpinCD < boss5._horizontalSpinCD*0.5f) {
			boss5.timerVerticalSpinCD = boss5._horizontalSpinCD*0.5f;
		}
	}
}
