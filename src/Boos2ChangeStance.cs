/*
 * While this animator state plays, the Boss2's rigidbody stops simulating and Constitution is set
 * to 300. On exit, physics resumes, IsControllable is set and BossPhase becomes 1.
 */
using UnityEngine;

public class Boos2ChangeStance : StateMachineBehaviour
{
	private Boss2StateMachine boss2;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2 = animator.GetComponent<Boss2StateMachine>();
		this.boss2.RigidBody.simulated = false;
		this.boss2.Constitution = 300;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss2.RigidBody.simulated = true;
		this.boss2.IsControllable = true;
		this.boss2.BossPhase = 1;
	}
}
