/*
 * Animator state for a character's jump. On entry it takes ForceSaut as the upward force and fixes
 * the jump direction from input. Each update it sets horizontal speed, may branch into a kick, a
 * dive kick or one double jump, and switches to the descent phase once force turns negative. It
 * then moves the character by force times delta time while gravity lowers the force. Landing needs
 * Hauteur at or below zero with a falling force, and it hands over to a recovery animation with
 * the offset folded into the wrapper.
 */
using UnityEngine;

public class JumpTalteria : StateMachineBehaviour
{
	private Character character;

	private float force;
	private float gravite;
	private float forceInitiale;

	/// <summary>
	/// Allows only one double jump per entry into the state.
	/// </summary>
	private bool doubleJump;

	/// <summary>
	/// Seconds since the double jump; it is reset on every update where no double jump has
	/// happened.
	/// </summary>
	private float removeTimer;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		doubleJump = false;

		removeTimer = 0;

		character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();
		character.IsWalking = false;
		animator.applyRootMotion = true;
		character.Wrapper.layer = 9;

		forceInitiale = character.ForceSaut;
		force = forceInitiale;

		// Lower gravity lengthens the jump: a force of 6 peaks near 36/30 = 1.2 with gravity 15,
		// against 36/50 = 0.72 with gravity 25.
		if (animator.GetComponent<PlayableChar>().enabled)
		{
			gravite = 15f;
		}
		else
		{
			gravite = 25f;
		}

		if (character.IsPlayer())
		{
			PlayableChar player = character.GetComponent<PlayableChar>();

			if (player.enabled && player.globalDataManager.keyRightIsPressed(player.playerActionSet))
			{
				character.JumpDirection = 1;
			}
			else if (player.enabled && player.globalDataManager.keyLeftIsPressed(player.playerActionSet))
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

			// Enemies scale their jump distance by the longueurSautMultiplier parameter.
			if (character.IsEnemy()) moveX *= animator.GetFloat("longueurSautMultiplier");

			if (character.enabled && !character.IsKicking && character.IsPlayer())
			{
				PlayableChar player = character.GetComponent<PlayableChar>();
				bool buttonDownKick = player.globalDataManager.keyKickWasPressed(player.playerActionSet);
				bool buttonDownPunch = player.globalDataManager.keyPunchWasPressed(player.playerActionSet);

				if (buttonDownKick || buttonDownPunch)
				{
					character.RemoveForceSprite();
					character.IsKicking = true;

					// A dive kick needs down held, horizontal movement and a height above 0.3; it
					// passes at most zero force, so the dive never climbs.
					if (player.globalDataManager.keyDownIsPressed(player.playerActionSet) && moveX != 0 && player.Hauteur > 0.3f)
					{
						animator.SetFloat("jumpForceY", Mathf.Min(0f, force));
						if (player.WeaponCarried != (int)Character.Weapons.NONE) animator.Play("weapon_diveKick");
						else animator.Play("diveKick");
					}
					else
					{
						animator.SetFloat("jumpForceY", force);

						if (player.WeaponCarried == (int)Character.Weapons.NONE)
						{
							animator.Play("jumpKickStartup");
							// An unarmed kick ends the update here and skips movement for this
							// frame; an armed one carries on, with kick taking precedence over
							// punch.
							return;
						}
						else
						{
							if (buttonDownKick) animator.Play("weapon_jumpKickStartup");
							else if (buttonDownPunch) animator.Play("weapon_jumpSlashStartup");
						}
					}

				}
			}
			if (character.IsKicking)
			{
				// A kick triples horizontal speed, from 1.7 to 5.1 times Lib.Config.speed.
				moveX *= 3f;
			}

			if (character.JumpPhase == 1 && !doubleJump && character.enabled)
			{
				PlayableChar player = (character as PlayableChar);
				GlobalDataManager gD = player.globalDataManager;
				bool buttonDownJump = gD.keyJumpWasPressed(player.playerActionSet);
				if (buttonDownJump)
				{
					doubleJump = true;

					if (player.WeaponCarried != (int)Character.Weapons.NONE)
					{
						// Squelette sans tete !
						player.updatedSprite = player.jumpDescWithWeaponSprite;
						player.CharAnimator.transform.GetChild(0).localPosition = new Vector3(-0.075f, 0.86f, -0.01f);
						player.CharAnimator.transform.GetChild(0).rotation = Quaternion.Euler(new Vector3(0, 0, 45));
					}
					else
					{
						player.ForceJumpDescSprite();
					}

					// A full takeoff force is added to the current one, so a force of -3 with a
					// ForceSaut of 6 becomes 3 and the second jump rises from the current height.
					force += forceInitiale;
				}
			}

			character.VitesseX = moveX;
		}
		else
		{
			if (character.PositionRight)
			{
				animator.SetFloat("vitesseX", -Lib.Config.speed * 1.5f);
			}
			else
			{
				animator.SetFloat("vitesseX", Lib.Config.speed * 1.5f);
			}
		}


		// Once in recovery, the phase is not set back to descent.
		if (character.JumpPhase != (int)Character.JumpPhases.RECOVER)
		{
			if (force < 0f && !character.IsKicking)
			{
				character.JumpPhase = (int)Character.JumpPhases.DESCENTE;
				character.ForceJumpDescSprite();

				if (character.IsPlayer() && (character as PlayableChar).WeaponCarried != (int)Character.Weapons.NONE)
				{
					animator.SetFloat("jumpForceY", Mathf.Min(0f, force));
					animator.Play("weapon_jumpDESC");
				}
			}
		}

		if (character.Hauteur <= 0f && force < 0f)
		{
			character.IsKicking = false;

			character.RigidBody.velocity = Vector2.zero;

			character.JumpPhase = (int)Character.JumpPhases.RECOVER;

			character.Hauteur = 0f;

			// Falls back to jump_recover when the animator has no armed recovery state.
			if (character.CharAnimator.HasState(0, Animator.StringToHash("weapon_jump_recover")) && character.WeaponCarried != (int)Character.Weapons.NONE)
			{
				animator.Play("weapon_jump_recover");
			}
			else
			{
				animator.Play("jump_recover");
			}


			character.WrapperPosition = new Vector3(character.WrapperPosition.x, character.WrapperPosition.y + animator.transform.localPosition.y, character.WrapperPosition.z);
			animator.transform.localPosition = Vector3.zero;

			character.VitesseX = 0f;

			character.RemoveForceSprite();
			character.KickTrigger.enabled = false;
			if (character.IsPlayer()) character.GroundTrigger.size = (character as PlayableChar).defaultGroundTriggerSize;
		}
		else
		{
			// Applica la force du saut sur le personnage
			float change = force * Time.deltaTime;
			// An overshooting step lands exactly at zero and skips gravity; the next update then
			// takes the landing branch.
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

		if (doubleJump)
		{
			removeTimer += Time.deltaTime;
			// From 0.2 seconds after the double jump, the force sprite is removed every frame
			// while the character is controllable.
			if(removeTimer >=0.2f){
				if(character.IsControllable) character.RemoveForceSprite();
			}
		}
		else
		{
			removeTimer = 0;
		}
	}
}
