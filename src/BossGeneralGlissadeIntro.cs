using UnityEngine;

/// <summary>
/// Runs the start of the General boss's slide. The shadow is hidden and placed at the wrapper
/// position plus the animator's local position, and it keeps that placement each frame with root
/// motion off. On exit it restores the shadow, sets both renderers to sorting order 2 and clears
/// IsPunching.
/// </summary>
public class BossGeneralGlissadeIntro : StateMachineBehaviour {

	private BossGeneralStateMachine bossGeneral;


	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bossGeneral = animator.GetComponent<BossGeneralStateMachine>();

		bossGeneral.Glissade = false;
		bossGeneral.GetComponent<EnemyCinematic> ().ForcedProfondeur = 0;
		bossGeneral.ShadowPosition = bossGeneral.WrapperPosition + bossGeneral.transform.localPosition;
		bossGeneral.ShadowRenderer.enabled = false;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		if (bossGeneral.IsPaused) {
			return;
		}
		bossGeneral.CharAnimator.applyRootMotion = false;
		bossGeneral.ShadowPosition = bossGeneral.WrapperPosition + bossGeneral.transform.localPosition;
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

		bossGeneral.ShadowRenderer.enabled = true;
		bossGeneral.CharRenderer.sortingOrder = 2;
		bossGeneral.ShadowRenderer.sortingOrder = 2;
		bossGeneral.IsPunching = false;
	}
}
