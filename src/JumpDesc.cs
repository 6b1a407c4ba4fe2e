/*
 * Continues a jump from a force stored in the animator float jumpForceY, which Jump writes when it
 * hands over to an attack or descent state. Entry reads that force, clears any forced sprite and
 * reads the direction keys again. Each update applies the same air speed and attack rules as Jump,
 * integrates height under gravity 25 without going below zero, and lands once height is zero and
 * force points down. There is no switch to a descent pose here.
 */
using UnityEngine;

// Ce script calcul la position d'un personnage pendant son saut
public class JumpDesc : StateMachineBehaviour
{
    // gestion du joueur dont on doit déplacer le sprite
    private Character character;

    // force actuelle du saut (haut, bas)
    private float force;

    // gravité
    private float gravite;

    // A l'état d'entrée du calcul de saut
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Identification du joueur courant
        character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();

        character.IsWalking = false;

        animator.applyRootMotion = true;

        // projectil layer
        character.Wrapper.layer = 9;

        character.RemoveForceSprite();
        // Starts from the handed-over force. For a dive kick that force is at most 0, so with
        // gravity 25 it reaches at most -5 after 0.2 s.
        force = animator.GetFloat("jumpForceY");
        gravite = 25;

        // For an enabled player, direction is read from the keys again on entry, so it can differ
        // from the takeoff direction.
        if (character.enabled && character.IsPlayer())
        {
            PlayableChar plchar = character.GetComponent<PlayableChar>();
            if (plchar.globalDataManager.keyRightIsPressed(plchar.playerActionSet))
            {
                character.JumpDirection = 1;
            }
            else if (plchar.globalDataManager.keyLeftIsPressed(plchar.playerActionSet))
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

    // Update is called once per frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (character.IsPaused)
        {
            return;
        }

        if (character.IsControllable)
        {
            float vitesseX = 0;
            if (character.JumpDirection == -1)
            {
                // Air speed is 1.7 times the configured speed, scaled for enemies by
                // longueurSautMultiplier and tripled while kicking.
                vitesseX = -1.0f * Lib.Config.speed * 1.7f;
                character.PositionRight = false;
            }
            else if (character.JumpDirection == 1)
            {
                vitesseX = 1.0f * Lib.Config.speed * 1.7f;
                character.PositionRight = true;
            }

            if (character.IsEnemy())
            {
                vitesseX *= animator.GetFloat("longueurSautMultiplier");
            }

            // A player who is not yet kicking can still start an attack here; the current force is
            // written to jumpForceY for the next state.
            if (!character.IsKicking && character.IsPlayer())
            {
                PlayableChar plchar = character.GetComponent<PlayableChar>();
                character.RemoveForceSprite();

                bool keyKickPressed = plchar.globalDataManager.keyKickWasPressed(plchar.playerActionSet);
                bool keyPunchPressed = plchar.globalDataManager.keyPunchWasPressed(plchar.playerActionSet);
                if (keyKickPressed || keyPunchPressed)
                {
                    character.IsKicking = true;

                    // Si on appuyait en faisant bas, c'est un diveKick
                    if (plchar.globalDataManager.keyDownIsPressed(plchar.playerActionSet) && vitesseX != 0 && plchar.Hauteur > 0.3f)
                    {
                        // A dive kick caps the stored force at 0 so it only goes downward.
                        animator.SetFloat("jumpForceY", Mathf.Min(0, force));
                        if (plchar.WeaponCarried != 0)
                        {
                            animator.Play("weapon_diveKick");
                        }
                        else
                        {
                            animator.Play("diveKick");
                        }
                    }
                    else
                    {
                        animator.SetFloat("jumpForceY", force);
                        if (plchar.WeaponCarried == 0)
                        {
                            animator.Play("jumpKickStartup");
                            // Returning here leaves this update before the move step once the
                            // unarmed kick startup has been queued.
                            return;
                        }
                        else
                        {
                            if (keyKickPressed)
                            {
                                animator.Play("weapon_jumpKickStartup");
                            }
                            else if (keyPunchPressed)
                            {
                                animator.Play("weapon_jumpSlashStartup");
                            }
                        }
                    }
                }
            }

            if (character.IsKicking)
            {
                vitesseX *= 3; ;
            }

            character.VitesseX = vitesseX;
        }
        // sinon on continue d'avancer dans la direction de départ de saut
        else
        {
            // Force
            if (character.PositionRight)
            {
                // Without control, the animator's vitesseX carries the drift at 1.5 times speed,
                // negative when facing right.
                animator.SetFloat("vitesseX", -Lib.Config.speed * 1.5f);
            }
            else
            {
                animator.SetFloat("vitesseX", Lib.Config.speed * 1.5f);
            }
        }

        // Calcul de la force en fonction du temps
        if (character.Hauteur <= 0 && force < 0)
        {
            // Landing: JumpPhase 3 marks recovery. An armed player gets weapon_jump_recover;
            // everyone else gets jump_recover.
            character.Hauteur = 0;

            character.IsKicking = false;

            character.RigidBody.velocity = Vector2.zero;

            character.JumpPhase = 3;

            if (character.IsPlayer() && character.GetComponent<PlayableChar>().WeaponCarried != 0)
            {
                animator.Play("weapon_jump_recover");
            }
            else
            {
                animator.Play("jump_recover");
            }

            // Adds the sprite's local y to the wrapper y, then zeroes the local position so
            // nothing is counted twice.
            character.WrapperPosition = new Vector3(
                character.WrapperPosition.x,
                character.WrapperPosition.y + animator.transform.localPosition.y,
                character.WrapperPosition.z);

            animator.transform.localPosition = Vector3.zero;

            character.VitesseX = 0;

            character.RemoveForceSprite();

            character.KickTrigger.enabled = false;

            if (character.IsPlayer())
            {
                character.GroundTrigger.size = ((PlayableChar)character).defaultGroundTriggerSize;
            }
        }
        else
        {
            // Calcul du déplacement Y
            float translateY = force * Time.deltaTime;

            // On descend pas en dessous de 0f en Y
            if (character.Hauteur + translateY < 0)
            {
                // A step below zero is cut short to end exactly at zero without lowering force, so
                // the next update lands.
                character.transform.Translate(0, -character.Hauteur, 0);
                character.Hauteur = 0;
            }
            else
            {
                // On l'applique
                character.transform.Translate(0, translateY, 0);
                character.Hauteur += translateY;

                // deccelere la chute
                force -= gravite * Time.deltaTime;
            }
        }
    }
}
