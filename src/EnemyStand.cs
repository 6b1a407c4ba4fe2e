/*
 * Handles getting up. Entry restores layer 11, ends any kick and disables the kick trigger. The
 * state holds Wait while it plays. Exit gives control back and asks the state machine for its next
 * action.
 */
using UnityEngine;

public class EnemyStand : StateMachineBehaviour {

	EnemyStateMachine stateMachine;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		stateMachine = animator.GetComponent<EnemyStateMachine>();
		stateMachine.Wrapper.layer = 11;
		stateMachine.IsKicking = false;
		stateMachine.KickTrigger.enabled = false;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		stateMachine.currentState = EnemyStateMachine.Etat.Wait;
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		stateMachine.IsControllable = true;
		// MoveForward is set before DefineWhatToDoNext, so that call starts from this state.
		stateMachine.currentState = EnemyStateMachine.Etat.MoveForward;
		stateMachine.DefineWhatToDoNext();
	}
}
