/*
 * Ends either spin: movement is unfrozen on entry, and on exit both spin flags clear and the state
 * becomes MoveForward, so Boss5StateMachine.Update can choose another special move.
 */
using UnityEngine;

public class Boss5SpinRecover : StateMachineBehaviour {
	Boss5StateMachine boss5;
	float sign;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		boss5.PositionFrozen = false;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.IsPerformingHorizontalSpin = false;
		boss5.IsPerformingVerticalSpin = false;

		boss5.currentState = EnemyStateMachine.Etat.MoveForward;
	}
}
