/*
 * Incoming trigger hits are dropped while the Boss1 is invincible, which is the case during a
 * crushing jump.
 */
using UnityEngine;

public class Boss1TriggerHandler : EnemyTriggerHandler
{
	public override void OnTriggerEnter2D(Collider2D other)
	{
		if (((Boss1StateMachine)this.thisEnemyStateMachine).Invincible)
		{
			return;
		}
		base.OnTriggerEnter2D(other);
	}
}
