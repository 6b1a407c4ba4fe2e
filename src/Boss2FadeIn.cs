/*
 * On entering fade-in, the Boss2 is placed at fadeInPos with physics off, keeping its depth z. On
 * exit, physics returns, TeleportPhase resets to 0, nextPalier is set 20 below the current Life,
 * and the boss moves forward again.
 */
using UnityEngine;

public class Boss2FadeIn : StateMachineBehaviour
{
	private Boss2StateMachine boss2;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2 = animator.GetComponent<Boss2StateMachine>();
		this.boss2.RigidBody.simulated = false;
		this.boss2.IsControllable = true;
		this.boss2.WrapperPosition = new Vector3(this.boss2.fadeInPos.x, this.boss2.fadeInPos.y, this.boss2.WrapperPosition.z);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2.RigidBody.simulated = true;
		this.boss2.TeleportPhase = 0;
		this.boss2.nextPalier = this.boss2.Life - 20;
		this.boss2.IsControllable = true;
		this.boss2.currentState = EnemyStateMachine.Etat.MoveForward;
	}
}
