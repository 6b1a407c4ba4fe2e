/*
 * Entering idle clears the crushing-jump flag unless that cooldown is exactly zero. Leaving idle
 * clears IsIdle, but only once the boss reference has been found.
 */
using UnityEngine;

public class Boss1Idle : StateMachineBehaviour
{
	private Boss1StateMachine enemy;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.enemy = animator.GetComponent<Boss1StateMachine>();
		if (this.enemy.timerCrushingJumpCD != 0f)
		{
			this.enemy.IsPerformingCrushingJump = false;
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (this.enemy != null)
		{
			this.enemy.IsIdle = false;
		}
	}
}
