/*
 * Each entry into idle re-enables the boss's EnemyTriggerHandler, so its trigger events are
 * handled again.
 */
using UnityEngine;

public class Boss2Idle : StateMachineBehaviour
{
	private Boss2StateMachine boss2;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2 = animator.GetComponent<Boss2StateMachine>();
		this.boss2.GetComponent<EnemyTriggerHandler>().enabled = true;
	}
}
