/*
 * Puts the boss back into a controllable idle stance, clearing hit and parry flags and re-enabling
 * physics.
 */
using UnityEngine;

public class Boss5Idle : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		// change stance
		boss5.IsIdle = true;
		boss5.IsHit = false;
		boss5.RigidBody.simulated = true;

		boss5.IsPerformingParry = false;

		boss5.IsControllable = true;

		// Leaving SpecialMove here lets Boss5StateMachine.Update start a new special move, and
		// leaving Busy lets the detection handler launch attacks again.
		if (boss5.currentState == EnemyStateMachine.Etat.Idle || boss5.currentState == EnemyStateMachine.Etat.SpecialMove || boss5.currentState == EnemyStateMachine.Etat.Busy) {
			boss5.currentState = EnemyStateMachine.Etat.MoveForward;
		}
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Reasserted every frame so the parry check, which needs IsControllable, can fire while
		// idling.
		boss5.IsControllable = true;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.IsIdle = false;
	}
}
