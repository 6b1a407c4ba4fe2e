using UnityEngine;

/// <summary>
/// Makes sure the kick hitbox is off once the slide recovery animation starts.
/// </summary>
public class BossGeneralGlissadeRecover : StateMachineBehaviour {
	
	private EnemyStateMachine stateMachine;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		stateMachine = animator.GetComponent<EnemyStateMachine>();
		stateMachine.KickTrigger.enabled = false;
	}

}
