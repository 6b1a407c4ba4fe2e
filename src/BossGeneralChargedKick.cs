using UnityEngine;

/// <summary>
/// When the charged kick state ends, it clears the ChargedKick flag and restarts its cooldown timer
/// from chargedKickCD.
/// </summary>
public class BossGeneralChargedKick : StateMachineBehaviour {
	private BossGeneralStateMachine bossGeneral;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral.ChargedKick = false;
		bossGeneral.chargedKickTimer = bossGeneral.chargedKickCD;
	}
}
