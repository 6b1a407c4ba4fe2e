/*
 * Animator state for an airborne kick. It takes its vertical force from the jumpForceY parameter
 * and moves the character by that force each update while a gravity of 25 drains it. On landing it
 * switches to a recovery animation, and IsAttackingKnockDown is true only while the state is
 * active.
 */
using UnityEngine;

public class JumpKick : StateMachineBehaviour
{
	private Character character;

	private float force;
	private float gravite;
	private float forceInitiale;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.transform.parent.GetComponentInChildren<Character>();
		character.IsAttackingKnockDown = true;

		// The force starts from whatever the previous state stored in jumpForceY, so a kick begun
		// while rising keeps rising.
		force = animator.GetFloat("jumpForceY");
		gravite = 25f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (character.IsPaused) return;

		// The current force is written back each frame so that jumpForceY follows it.
		animator.SetFloat("jumpForceY", force);

		if (character.IsControllable)
		{
			float moveX = 0f;

			if (character.JumpDirection == -1)
			{
				moveX = -1 * Lib.Config.speed * 1.7f;
				character.PositionRight = false;
			}
			else if (character.JumpDirection == 1)
			{
				moveX = 1 * Lib.Config.speed * 1.7f;
				character.PositionRight = true;
			}

			character.VitesseX = moveX;
		}
		else
		{
			// Without control, the animator's vitesseX points away from the facing side at 1.5
			// times speed.
			if (character.PositionRight)
			{
				animator.SetFloat("vitesseX", -Lib.Config.speed * 1.5f);
			}
			else
			{
				animator.SetFloat("vitesseX", Lib.Config.speed * 1.5f);
			}
		}


		// Both tests are needed: entering at a Hauteur of 0 with a positive force still lifts off
		// instead of landing at once.
		if (character.Hauteur <= 0f && force < 0f)
		{
			character.Hauteur = 0f;
			character.IsKicking = false;

			character.RigidBody.velocity = Vector2.zero;

			character.JumpPhase = 3;

			if (character.WeaponCarried != (int)Character.Weapons.NONE) animator.Play("weapon_jump_recover");
			else animator.Play("jump_recover");


			// The animator's local height is folded into the wrapper before it is zeroed, which
			// keeps the on-screen position.
			character.WrapperPosition = new Vector3(character.WrapperPosition.x, character.WrapperPosition.y + animator.transform.localPosition.y, character.WrapperPosition.z);
			animator.transform.localPosition = Vector3.zero;

			character.VitesseX = 0f;

			character.RemoveForceSprite();
			character.KickTrigger.enabled = false;
		}
		else
		{
			// Applica la force du saut sur le personnage
			float change = force * Time.deltaTime;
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
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character.IsAttackingKnockDown = false;
	}
}
