using UnityEngine;

/// <summary>
/// When the fury transition ends, it switches fury on and raises Attack by 1.5, rounded (10 becomes
/// 15), and VitessePos by 1.2.
/// </summary>
public class BossGeneralFury : StateMachineBehaviour {
	private BossGeneralStateMachine bossGeneral;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral.Fury = false;
		bossGeneral.IsFuryOn = true;
		// These multiply the current values on every exit, so repeated fury states compound.
		bossGeneral.Attack = Mathf.RoundToInt(bossGeneral.Attack *1.5f);
		bossGeneral.VitessePos *=1.2f;
	}
}
