/*
 * Keeps the boss controllable on every walking frame, which CheckIfShouldStartParry requires
 * before a parry can begin.
 */
using UnityEngine;

public class Boss5Walk : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.IsControllable = true;
	}
}
