/*
 * Plays the boss's drop-in entrance: the shadow is hidden at height 2 and fades in while falling,
 * and on exit the boss returns to the grounded layer with root motion on.
 */
using UnityEngine;

public class Boss5Incoming : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		boss5.CharAnimator.applyRootMotion = false;
		boss5.CharRenderer.enabled = true;
		boss5.Hauteur = 2f;

		boss5.Wrapper.layer = 9; // ignore player

		Color colWrapper = boss5.ShadowRenderer.color;
            colWrapper.a = 0f;
            boss5.ShadowRenderer.color = colWrapper;
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (boss5.IsPaused)
			return;

		// réduction de l'ombre
		Color col = boss5.ShadowRenderer.color;
            // Alpha uses last frame's height: at 2 it is below zero, so the shadow stays hidden
            // until the height drops under about 1.02, and it reaches 0.51 on the ground.
            col.a = 0.51f - boss5.Hauteur*0.5f;
            boss5.ShadowRenderer.color = col;

		boss5.Hauteur = boss5.transform.localPosition.y;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.CharAnimator.applyRootMotion = true;

		boss5.Wrapper.layer = 11; // enemygrounded

		boss5.Hauteur = 0f;
	}
}
