/*
 * Filters the base enemy detection. Stay-trigger events are ignored while the boss is paused or
 * while its dash-punch cooldown is still above zero.
 */
using UnityEngine;

public class Boss1DetectionHandler : EnemyDetectionHandler
{
	private Boss1StateMachine boss1;

	public override void Start()
	{
		base.Start();
		this.boss1 = base.transform.parent.GetComponentInChildren<Boss1StateMachine>();
	}

	public override void OnTriggerStay2D(Collider2D other)
	{
		if (this.boss1.IsPaused)
		{
			return;
		}
		if (this.boss1.timerDashPunchCD > 0f)
		{
			return;
		}
		base.OnTriggerStay2D(other);
	}
}
