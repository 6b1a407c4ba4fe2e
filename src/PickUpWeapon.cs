/*
 * Animator state for picking up a weapon: entry clears the idle and walking flags on the Character
 * on the animator's own object, and exit clears IsPickingUpWeapon.
 */
using UnityEngine;

public class PickUpWeapon : StateMachineBehaviour
{
	private Character character;
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.GetComponent<Character>();
		character.IsIdle = false;
		character.IsWalking = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character.IsPickingUpWeapon = false;
	}
}
