/*
 * Closes a dash punch. On enter, it moves the wrapper by the boss's local offset. On exit, it
 * restores root motion and position updates and restarts the dash-punch cooldown.
 */
using UnityEngine;

public class Boss1DashPunchEnd : StateMachineBehaviour
{
	private Boss1StateMachine boss;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss = animator.GetComponent<Boss1StateMachine>();
		// When PositionRight is set, x is negated before translating. For example, local (1.5, 0,
		// 0) moves the wrapper by (-1.5, 0, 0).
		Vector3 v = (!this.boss.PositionRight) ? this.boss.transform.localPosition : new Vector3(-this.boss.transform.localPosition.x, this.boss.transform.localPosition.y, this.boss.transform.localPosition.z);
		this.boss.Wrapper.transform.Translate(v);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.applyRootMotion = true;
		this.boss.PositionFrozen = false;
		this.boss.timerDashPunchCD = this.boss._dashPunchCD;
		// The crushing jump is kept at least 0.7 s away from being ready after a punch.
		if (this.boss.timerCrushingJumpCD < 0.7f)
		{
			this.boss.timerCrushingJumpCD = 0.7f;
		}
	}
}
