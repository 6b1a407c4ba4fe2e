/*
 * Clears the animator "punch" flag on leaving this state, so another punch starts only when
 * something sets it again.
 */
using UnityEngine;

public class EnemyEndPunch : StateMachineBehaviour {

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool("punch", false);
	}
}
