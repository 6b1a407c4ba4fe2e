/*
 * Animator state for picking up a power-up: entry clears the idle and walking flags, and exit
 * clears IsPickingUpPowerUp, so the pickup ends with the animation.
 */
using UnityEngine;

public class PickUpPowerUp : StateMachineBehaviour
{
	private PlayableChar player;
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		player = animator.GetComponent<PlayableChar>();
		player.IsIdle = false;
		player.IsWalking = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		player.IsPickingUpPowerUp = false;
	}
}
