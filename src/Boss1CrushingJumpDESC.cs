/*
 * While this animator state plays and the game isn't paused, the Boss1's crushing-jump cooldown is
 * reset to its full length each frame. The countdown in Boss1StateMachine.Update therefore only
 * makes headway once the state ends.
 */
using UnityEngine;

public class Boss1CrushingJumpDESC : StateMachineBehaviour
{
	private Boss1StateMachine boss;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss = animator.GetComponent<Boss1StateMachine>();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (EnemiesToPlayersLinker.GamePaused)
		{
			return;
		}
		this.boss.timerCrushingJumpCD = this.boss._crushingJumpCD;
	}
}
