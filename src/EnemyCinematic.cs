/*
 * Plays an enemy during cinematics. After the base update it flips the wrapper so that a negative
 * x scale matches PositionRight. In LateUpdate it multiplies the wrapper scale by the
 * EnemyStateMachine's _scaleModifier.
 */
using UnityEngine;

public class EnemyCinematic : CinematicChar {

	public Sprite enemyReadyToJumpSprite;

	public EnemyCinematic () : base () {
	}
	
	public override void Update () {
		if (IsPaused) {
			return;
		}
		base.Update();
		// Checked again because base.Update can pause the character.
		if (IsPaused) {
			return;
		}
		if (PositionRight) {
			if (this.Wrapper.transform.localScale.x > 0) {
				Flip();
			}
		}
		if (!PositionRight) {
			if (this.Wrapper.transform.localScale.x < 0) {
				Flip();
			}
		}
	}

	public override void LateUpdate ()
	{
		base.LateUpdate ();
		if (IsPaused) {
			return;
		}
		this.Wrapper.transform.localScale *= GetComponent<EnemyStateMachine>()._scaleModifier;
	}

	public void ForceReadyToJumpSprite() {
		if (enemyReadyToJumpSprite != null) {
			updatedSprite = enemyReadyToJumpSprite;
		}
	}
}
