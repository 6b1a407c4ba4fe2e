/*
 * Fade-out stops control and physics and sets TeleportPhase to 1 on enter. It then advances
 * TeleportPhase to 2 on exit.
 */
using UnityEngine;

public class Boss2FadeOut : StateMachineBehaviour
{
	private Boss2StateMachine boss2;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2 = animator.GetComponent<Boss2StateMachine>();
		this.boss2.IsControllable = false;
		this.boss2.RigidBody.simulated = false;
		this.boss2.TeleportPhase = 1;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2.TeleportPhase = 2;
	}
}
