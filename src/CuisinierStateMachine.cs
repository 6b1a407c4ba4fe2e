/*
 * Runs an enemy that, standing on the same ground line as its attached player at 2 to 2.5 units
 * horizontally, switches to SpecialMove and performs a lariat charge. Update checks the start
 * conditions before the base update, then drives UpdateSpecialMove's phases. Phase 0 sets a target
 * beyond the camera edge and shows the preparation sprite. Phase 1 waits for timerEnded, with
 * Patienter invoked after _lariatPreparationTime. Phase 2 charges. Leaving the screen, being
 * blocked sideways in LateUpdate, or losing the player ends the charge, sets isLariatInCD and
 * schedules LariatCDEnd after _lariatCD seconds.
 */
using UnityEngine;

public class CuisinierStateMachine : EnemyStateMachine
{

	public Sprite prepareLariatSprite;
	public float _lariatPreparationTime = 0.2f;
	private bool isLariatInCD = false;
	public float _lariatCD = 4f;
	public float _lariatSpeedMultiplier = 6f;

	public CuisinierStateMachine () : base () {
	}

	/// <summary>
	/// The flag lives in the animator bool "lariat", so animator transitions and this class read
	/// and write the same value.
	/// </summary>
	public bool IsPerformingLariat {
		get {return CharAnimator.GetBool("lariat");}
		set {CharAnimator.SetBool("lariat", value);}
	}

	public override void Update () {
		if (IsPaused) {
			return;
		}
		// The start check runs before base.Update, so the base update already sees SpecialMove on
		// the frame the lariat begins.
		if (currentState!=Etat.SpecialMove) {
			if (CheckIfShouldStartLariat()) {
				currentState = Etat.SpecialMove;
			}
		}
		base.Update ();
		if (currentState == Etat.SpecialMove) {
			UpdateSpecialMove();
			if (! IsAttackingToss) {
				IsAttackingToss = true;
			}
			MiseAuSolLourde = 1;

			// During the charge the enemy turns toward targetPosition every frame; a negative x
			// scale means facing right.
			PositionRight = WrapperPosition.x < targetPosition.x;
			if ((this.Wrapper.transform.localScale.x < 0) != PositionRight) {
				Flip ();
			}
		} else {
			IsPerformingLariat = false;
			if (IsAttackingToss) {
				IsAttackingToss = false;
			}
			MiseAuSolLourde = 0;
			// Only the preparation sprite is cleared, so any other sprite set elsewhere is left
			// alone.
			if (updatedSprite == prepareLariatSprite) {
				updatedSprite = null;
			}

		}
		// Being in Attack schedules the cooldown again on every frame spent there; the first
		// LariatCDEnd to fire cancels the rest.
		if (currentState == Etat.Attack) {
			isLariatInCD = true;
			Invoke("LariatCDEnd", _lariatCD);
		}
	}

	public override void LateUpdate ()
	{
		base.LateUpdate ();
		if (IsPerformingLariat) {
			if ((BlockedLeft || BlockedRight)) {
				IsPerformingLariat = false;
				isLariatInCD = true;
				Invoke("LariatCDEnd", _lariatCD);
				currentState = Etat.Wait;
			}
		}
	}

	private bool CheckIfShouldStartLariat() {
		if (isLariatInCD) {
			return false;
		}
		if (AttachedPlayer==null) {
			return false;
		}
		if (WeaponCarried!=0) {
			return false;
		}
		if (!isFullyVisible()) {
			return false;
		}
		if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) {
			return false;
		}
		// These two checks keep the gap strictly between 2 and 2.5 units: 2.2 passes, 1.5 and 3.0
		// fail.
		if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > 2.5f) {
			return false;
		}
		if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 2f) {
			return false;
		}
		if (currentState != Etat.MoveForward  && currentState != Etat.MoveBack && currentState != Etat.Wait) {
			return false;
		}
		if (hitObstacleMovingTo(AttachedPlayer.WrapperPosition2D)) {
			return false;
		}
		return true;
	}

	public void UpdateSpecialMove() {
		if (AttachedPlayer == null) {
			IsPerformingLariat = false;
			isLariatInCD = true;
			Invoke("LariatCDEnd", _lariatCD);
			currentState = Etat.Wait;
			return;
		}
		switch (phase) {
		case 0:
			phase = 1;
			// The x target lies 4 units past the screen edge on the player's side, so the charge
			// runs through the player and off screen.
			targetPosition = new Vector2 (getXTarget (), AttachedPlayer.WrapperPosition.y);
			IsWalking = false;
			Invoke ("Patienter", _lariatPreparationTime);
			updatedSprite = prepareLariatSprite;
			break;
		case 1:
			if (timerEnded) {
				updatedSprite = null;
				IsPerformingLariat = true;
				phase = 2;
			}
			break;
		case 2:
			targetPosition.y = AttachedPlayer.WrapperPosition.y;
			GoToPointDuringX(targetPosition, 5f, VitessePos * SpeedMultiplier * _lariatSpeedMultiplier, VitessePos * SpeedMultiplier);
			// Because the target is off screen, this visibility check is what normally ends the
			// charge.
			if (!isFullyVisible()) {
				IsPerformingLariat = false;
				isLariatInCD = true;
				Invoke("LariatCDEnd", _lariatCD);
				currentState = Etat.Wait;
			}
			break;
		default:
			break;
		}
	}

	private void UpdateLariatTargetPosition() {
		float offset = 0.035f;
		if (WrapperPosition.y < AttachedPlayer.WrapperPosition.y) {
			targetPosition.y = WrapperPosition.y + offset;
		} else if (WrapperPosition.y > AttachedPlayer.WrapperPosition.y) {
			targetPosition.y = WrapperPosition.y - offset;
		}
	}

	private void LariatCDEnd() {
		// Cancels every pending LariatCDEnd, so repeated scheduling still ends in a single reset.
		CancelInvoke ("LariatCDEnd");
		isLariatInCD = false;
	}

	private float getXTarget() {
		Rect rect = Lib.Coordonates.ScreenRectWithWorldCoordinates (Camera.main);
		float x = 0;
		if (WrapperPosition.x < AttachedPlayer.WrapperPosition.x) {
			x = rect.xMax + 4;
		} else  {
			x = rect.xMin - 4;
		}
		return x;
	}

	private bool isFullyVisible () {
		float x = Camera.main.WorldToScreenPoint (WrapperPosition).x;
		// Compares the screen-space x of the wrapper position with 0 and with Screen.width minus
		// the collider width.
		return x > 0 && x < Screen.width - WrapperCollider.size.x; 
	}
}
