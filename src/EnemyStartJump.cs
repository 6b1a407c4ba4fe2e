using UnityEngine;

public class EnemyStartJump : StateMachineBehaviour {

	private EnemyStateMachine stateMachine;



	//OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		stateMachine = animator.GetComponent<EnemyStateMachine>();
		
	}

	/// <summary>
	/// Busy every frame so no other action starts during the jump start.
	/// </summary>
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		stateMachine.currentState = EnemyStateMachine.Etat.Busy;
	}

	//OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}

}
