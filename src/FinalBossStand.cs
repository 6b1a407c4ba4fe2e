using UnityEngine;

//Script gérant les mouvements du final boss lorsqu'il se relève


public class FinalBossStand : StateMachineBehaviour
{
	/// <summary>
	/// Standing-up state.
	/// </summary>
	FinalBossStateMachine finalBoss;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finalBoss = animator.GetComponent<FinalBossStateMachine>();
	}

	/// <summary>
	/// Drug is set to true so that the next Update goes through the drug sequence, with MoveForward
	/// as the fallback state.
	/// </summary>
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finalBoss.Drug = true;
		finalBoss.currentState = EnemyStateMachine.Etat.MoveForward;
	}
}
