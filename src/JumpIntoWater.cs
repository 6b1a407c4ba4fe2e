/*
 * Animator state for a drop into water or acid: entry locks control, stops rigidbody simulation
 * and picks a fall sprite, and each update lowers the character by a force that starts at zero and
 * grows under gravity. When Hauteur reaches zero the character lands in idle and, if it is a
 * player, is hidden and paused; JumpInWaterOrAcid stays true until the state exits.
 */
using UnityEngine;

public class JumpIntoWater : StateMachineBehaviour
{
	private Character character;

	private float force;
	private float gravite;
	private float forceInitiale;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();
		character.IsWalking = false;
		animator.applyRootMotion = true;
		character.Wrapper.layer = 9;
		character.JumpInWaterOrAcid = true;

		// With a starting force of zero the first update moves nothing; at 60 frames per second
		// force then drops by about 0.42 each frame.
		forceInitiale = 0f;
		force = forceInitiale;
		gravite = 25f;

		// Phase 2 is set here as the descent phase, the same one JumpTalteria assigns once the force
		// turns negative.
		character.JumpPhase = 2;

		// IsControllable is read here before it is cleared below, so the sprite reflects the
		// character's state on entry.
		if (character.IsControllable)
		{
			character.ForceJumpDescSprite();
		}
		else if (character.IsFalling || character.IsFallingFromAir)
		{
			character.ForceAirFallSprite();
		}

		character.IsKicking = false;
		character.IsPunching = false;
		character.IsControllable = false;
		// With simulation off, only the Translate calls in OnStateUpdate move the character.
		character.RigidBody.simulated = false;

		if (character.IsPlayer())
		{
			// Si le personnage est un joueur reuperer la direction.
			PlayableChar player = character.GetComponent<PlayableChar>();

			if (player.globalDataManager.keyRightIsPressed(player.playerActionSet))
			{
				character.JumpDirection = 1;
			}
			else if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet))
			{
				character.JumpDirection = -1;
			}
			else
			{
				character.JumpDirection = 0;
			}
		}
		else
		{
			character.JumpDirection = 0;
		}

	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (character.IsPaused) return;

		if (character.IsPlayer())
		{
			PlayableChar pCharac = (character as PlayableChar);

			if (pCharac.PositionRight)
			{
				pCharac.VitesseX = Lib.Config.speed * 100;
			}
			else
			{
				pCharac.VitesseX = -Lib.Config.speed * 100;
			}
		}

		if (character.Hauteur <= 0f)
		{
			character.RigidBody.velocity = Vector2.zero;
			character.Hauteur = 0f;
			// The animator's local height is folded into the wrapper before it is zeroed, so the
			// character stays in place on screen.
			character.WrapperPosition = new Vector3(character.WrapperPosition.x, character.WrapperPosition.y + animator.transform.localPosition.y, character.WrapperPosition.z);
			animator.transform.localPosition = Vector3.zero;

			character.RemoveForceSprite();

			character.CharAnimator.Play("idle");

			character.KickTrigger.enabled = false;

			if (character.IsPlayer())
			{
				character.GroundTrigger.size = (character as PlayableChar).defaultGroundTriggerSize;
				character.CharRenderer.enabled = false;
				character.Pause();
			}
		}
		else
		{
			float change = force * Time.deltaTime;
			// An overshooting step moves only the remaining Hauteur: a Hauteur of 0.01 with a
			// change of -0.02 moves -0.01, and the next update lands.
			if (character.Hauteur + (change) < 0)
			{
				character.transform.Translate(new Vector3(0, -character.Hauteur, 0));
				character.Hauteur = 0f;
			}
			else
			{
				character.transform.Translate(new Vector3(0, change, 0));
				character.Hauteur += change;
				force = force - (gravite * Time.deltaTime);
			}
		}

		Debug.Log("hauteur: " + character.Hauteur);
		Debug.Log("VitesseX: " + character.VitesseX);
		Debug.Log("-------------");
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character.JumpInWaterOrAcid = false;
	}
}
