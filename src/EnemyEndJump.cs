using UnityEngine;

public class EnemyEndJump : StateMachineBehaviour {

	private EnemyStateMachine stateMachine;



	//OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		stateMachine = animator.GetComponent<EnemyStateMachine>();

	}

	//OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Landing hands control back and resumes walking.
		stateMachine.IsFalling = false;
		stateMachine.IsControllable = true;
		stateMachine.IsWalking = true;
	}

}
