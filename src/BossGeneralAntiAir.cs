using UnityEngine;

/// <summary>
/// When the anti-air state ends, it clears the AntiAir flag and sends the boss back to moving
/// forward.
/// </summary>
public class BossGeneralAntiAir : StateMachineBehaviour {
	private BossGeneralStateMachine bossGeneral;

	/// <summary>
	/// The component is cached on entry because OnStateExit needs it.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral.AntiAir = false;
		bossGeneral.currentState = EnemyStateMachine.Etat.MoveForward;
	}
}
