/*
 * Animator state for getting up. IsStandingUp is true while it plays. On exit the character stops
 * falling and regains control, and its hurt box, ground trigger, wrapper collider and rigidbody
 * simulation are switched back on.
 */
using UnityEngine;

public class Stand : StateMachineBehaviour
{
	private Character character;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.GetComponent<Character>();

		character.IsStandingUp = true;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Si un player arrive ici, il devient de nouveau controllable
		character.IsFalling = false;
		character.IsFallingFromAir = false;
		character.IsControllable = true;

		character.IsStandingUp = false;

		character.HurtBoxTrigger.enabled = true;
		character.AnimatorRigidBody.simulated = true;

		character.FullGroundTrigger.enabled = true;
		character.WrapperCollider.enabled = true;
	}
}
