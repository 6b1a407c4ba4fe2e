/*
 * Moves a character through a jump while its animator state runs. Entry reads the takeoff
 * direction from the player's keys and sets the upward force from ForceSaut, with gravity 25. Each
 * update sets horizontal speed, lets a player start a jump kick, slash or dive kick, switches to
 * the descent pose once force turns negative, and integrates height without going below zero. When
 * height is zero and force points down, it plays the recover state, folds the sprite's local
 * height into the wrapper position, and resets the kick and ground triggers. The force is handed
 * on through the animator float jumpForceY, which JumpDesc reads on entry.
 */
using UnityEngine;

// Ce script calcul la position d'un personnage pendant son saut
public class Jump : StateMachineBehaviour
{
    // gestion du joueur dont on doit déplacer le sprite
    private Character character;

    // force actuelle du saut (haut, bas)
    private float force;

    // gravité
    private float gravite;

    // Force initiale vers le haut
    private float forceInitiale;

    // A l'état d'entrée du calcul de saut
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Identification du joueur courant
        character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();

        character.IsWalking = false;

        animator.applyRootMotion = true;

        // projectil layer
        character.Wrapper.layer = 9;

        // Vertical speed starts at ForceSaut and loses 25 per second. For example, a ForceSaut of
        // 10 peaks after 0.4 s at 2 units.
        forceInitiale = character.ForceSaut;
        force = forceInitiale;
        gravite = 25;

        if (character.IsPlayer())
        {
            PlayableChar plchar = character.GetComponent<PlayableChar>();
            // Direction is read once at takeoff from held keys, with right taking priority over
            // left. A disabled PlayableChar, or any non-player, gets direction 0.
            if (plchar.enabled && plchar.globalDataManager.keyRightIsPressed(plchar.playerActionSet))
            {
                character.JumpDirection = 1;
            }
            else if (plchar.enabled && plchar.globalDataManager.keyLeftIsPressed(plchar.playerActionSet))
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
        // Déplacement linéaire si on est en l'air et qu'on a décidé de se déplacer
        if (character.IsControllable)
        {
            // Air speed is 1.7 times the configured speed, and setting it also turns the character
            // toward the jump direction.
            float vitesseX = 0;
            if (character.JumpDirection == -1)
            {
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
                // Enemies scale the air speed by the animator's longueurSautMultiplier.
                vitesseX *= animator.GetFloat("longueurSautMultiplier");
            }

            // Only an enabled player who is not already kicking can start an air attack, and the
            // key press is checked on every frame of the jump.
            if (character.enabled && !character.IsKicking && character.IsPlayer())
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
                        // A dive kick needs down held, horizontal movement and a height above 0.3.
                        // Its jumpForceY is capped at 0 so it never carries upward speed.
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
                        // The other attacks pass on the current force so the next state continues
                        // the same arc.
                        animator.SetFloat("jumpForceY", force);
                        if (plchar.WeaponCarried == 0)
                        {
                            animator.Play("jumpKickStartup");
                            // Returning here skips the rest of this update, including the move
                            // step, once the unarmed kick startup has been queued.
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
                // Kicking triples the air speed, so 1.7 becomes 5.1 times the configured speed.
                vitesseX *= 3; ;
            }

            character.VitesseX = vitesseX;
        }
        // sinon on continue d'avancer dans la direction de départ de saut
        else
        {
            // Force hardcoded
            if (character.PositionRight)
            {
                // Without control, the drift goes through the animator's vitesseX at 1.5 times
                // speed, negative when facing right.
                animator.SetFloat("vitesseX", -Lib.Config.speed * 1.5f);
            }
            else
            {
                animator.SetFloat("vitesseX", Lib.Config.speed * 1.5f);
            }
        }

        // Si on est en descente et qu'on n'a pas encore descendu le sprite (phase 2 = commencé à descendre, 3 = recovery)
        if (character.JumpPhase != 3 && force < 0)
        {
            if (!character.IsKicking)
            {
                // Runs on every descending update while not kicking. An armed player is sent to
                // weapon_jumpDESC with a non-positive jumpForceY; everyone else just gets the
                // descent sprite.
                character.JumpPhase = 2;
                if (character.IsPlayer() && ((PlayableChar)character).WeaponCarried != 0)
                {
                    animator.SetFloat("jumpForceY", Mathf.Min(0, force));
                    animator.Play("weapon_jumpDESC");
                }
                else
                {
                    character.ForceJumpDescSprite();
                }
            }
        }

        // Calcul de la force en fonction du temps
        if (character.Hauteur <= 0 && force < 0)
        {
            // Landing requires both a height at or below zero and a downward force, so a takeoff
            // from height 0 with positive force does not land immediately.
            character.IsKicking = false;
            character.RigidBody.velocity = Vector2.zero;

            character.JumpPhase = 3;
            character.Hauteur = 0;

            // The weapon recover state is used only when the animator has it and a weapon is
            // carried.
            if (character.CharAnimator.HasState(0, Animator.StringToHash("weapon_jump_recover")) && character.WeaponCarried != 0)
            {
                animator.Play("weapon_jump_recover");
            }
            else
            {
                animator.Play("jump_recover");
            }

            // The sprite's remaining local y is added to the wrapper y and then zeroed, so the
            // position carries over to the wrapper.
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
                // Players get their ground trigger size back to its default.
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
                // A step that would go below zero is cut short to end exactly at zero, and force
                // is not lowered that frame; the next update then lands.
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
