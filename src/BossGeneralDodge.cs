using UnityEngine;

/// <summary>
/// Freezes the General boss's position for the dodge state, then on exit clears Dodge, restarts
/// dodgeTimer from dodgeCD and unfreezes it.
/// </summary>
public class BossGeneralDodge : StateMachineBehaviour {
	private BossGeneralStateMachine bossGeneral;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
		bossGeneral.PositionFrozen = true;
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral.Dodge = false;
		bossGeneral.dodgeTimer = bossGeneral.dodgeCD;
		bossGeneral.PositionFrozen = false;
	}
}
