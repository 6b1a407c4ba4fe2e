/*
 * Moves a knocked-down character through a short up-and-down arc while its animator state runs. On
 * entry it clears movement flags, plays a hurt or death sound, sets an upward FallForce and a
 * gravity value, and throws any carried weapon to the ground as a separate object. Each update
 * moves the character by FallForce, picks the air or ground fall pose from Hauteur, and lowers
 * FallForce by gravity down to a floor of minus the starting force. The first update where the
 * character is falling and at or below height zero lands it: sound, impact effect, colliders and
 * hurt box off, and InvokeEndOfFall called. Exit turns the colliders and hurt box back on and
 * clears the head overrides.
 */
using UnityEngine;

// Ce script calcul la position d'un personnage quand il tombe à la renverse comme après un knockback
public class Fall : StateMachineBehaviour
{
    // gestion du joueur dont on doit déplacer le sprite
    private Character character;

    /// <summary>
    /// Set once the landing has run; after that, each update only pins the character to height
    /// zero.
    /// </summary>
    private bool ended;

    // gravité
    private float gravite;

    // Force initiale vers le haut
    private float forceInitiale;

    private HeadSpriteManager headSpriteManager;

    /// <summary>
    /// Optional prefab passed to LaunchImpactGround on landing; when it is empty, no impact is
    /// spawned.
    /// </summary>
    public GameObject impactGround;

    private SoundManager soundManager;

    private CameraMoves cameraMoves;

    // A l'état d'entrée du calcul de saut
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Recherche du gestionnaire des sons
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        cameraMoves = Camera.main.GetComponent<CameraMoves>();

        // Identification du joueur courant
        character = animator.GetComponent<Character>();
        ended = false;

        // This is the upward speed at entry and also the fall speed cap, because updates clamp
        // FallForce to minus this value. With gravity 25 the arc peaks after 7.5/25 = 0.3 s, about
        // 7.5*7.5/50 ≈ 1.1 units above the start.
        forceInitiale = 7.5f;
        character.FallForce = forceInitiale;
        gravite = 25;

        character.IsAttackingKnockDown = false;
        // Clears physics velocity so that only the scripted translation moves the character during
        // the fall.
        character.RigidBody.velocity = Vector2.zero;

        character.JumpPhase = 0;
        character.IsWalking = false;
        character.IsKicking = false;
        character.IsHit = false;
        character.IsControllable = false;
        character.IsFalling = true;
        character.IsFallingFromAir = false;
        character.VitesseX = 0;
        character.VitesseY = 0;

        animator.applyRootMotion = true;

        if (character.Life <= 0)
        {
            // Wrappers whose name starts with "boss" fall more slowly. Gravity 5 and FallForce 4
            // peak after 0.8 s at about 1.6 units and land after roughly 1.6 s at a speed near -4.
            // forceInitiale stays 7.5, so the -7.5 cap is not reached.
            if (character.Wrapper.name.StartsWith("boss"))
            {
                gravite = 5;
                character.FallForce = 4f;
            }
            else
            {
                // on trouve le script de die scream de ce character
                GameObject dieScreamAudio = GameObject.Find(character.Wrapper.name + "/audio/dieScream");
                // Sounds are looked up by path under the wrapper's audio child; if one is not
                // found, it is skipped.
                if (dieScreamAudio != null)
                {
                    dieScreamAudio.GetComponent<AudioSource>().Play();
                }
            }

            character.Life = -1000;
        }
        else
        {
            // on trouve le script de hurt de ce character
            GameObject hurtAudio = GameObject.Find(character.Wrapper.name + "/audio/hurt2");
            if (hurtAudio != null)
            {
                hurtAudio.GetComponent<AudioSource>().PlayDelayed(0.1f);
            }
        }

        character.Wrapper.layer = 9;

        // Si on a une arme, on la fait sauter
        if (character.WeaponCarried != 0)
        {
            // The dropped weapon gets a sideways push of 0.5, negated when the character faces
            // right, so it flies out behind the facing side.
            float forceMagnitudeX = 0.5f;
            if (character.PositionRight)
            {
                forceMagnitudeX *= -1;
            }

            // The drop starts at the character's local y plus the held Weapon child's local y,
            // which is where the weapon was being drawn.
            float Ycalc = character.transform.localPosition.y + character.GetComponentInChildren<Weapon>().transform.localPosition.y;
            Debug.Log(GameObject.Find("weaponsModels").transform.GetChild(character.WeaponCarried - 1).name);
            // The prefab is chosen by position among the weaponsModels children, so WeaponCarried
            // 1 maps to child 0.
            GameObject newWeapon = GameObject.Find("weaponsModels").transform.GetChild(character.WeaponCarried - 1).gameObject;

            GameObject temporaryWeapon = Instantiate(newWeapon, character.WrapperPosition, new Quaternion());

            // on rattache son wrapper
            if (character.Wrapper.transform.parent != null)
            {
                // The copy is parented to the wrapper's parent, so it sits beside the character
                // instead of under it.
                temporaryWeapon.transform.parent = character.Wrapper.transform.parent;
            }

            // The copy's sprite renderer and box collider are switched on so it shows and
            // collides.
            temporaryWeapon.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            temporaryWeapon.GetComponent<BoxCollider2D>().enabled = true;

            // Si le character n'est pas tourné vers la droite
            if (character.PositionRight == false)
            {
                // Mirrors the copy when the character faces left so it matches the held
                // orientation.
                temporaryWeapon.transform.localScale =
                    new Vector3(
                        -1 * temporaryWeapon.transform.localScale.x,
                        temporaryWeapon.transform.localScale.y,
                        temporaryWeapon.transform.localScale.z);
            }

            // Tombe receives the start height and the sideways push. The carried WeaponLife is
            // then copied onto the ground weapon, minus one point for a player.
            temporaryWeapon.GetComponent<WeaponOnTheGround>().Tombe(Ycalc, forceMagnitudeX);
            WeaponOnTheGround weaponOnTheGround = temporaryWeapon.GetComponent<WeaponOnTheGround>();
            weaponOnTheGround.WeaponLife = character.WeaponLife;
            if (character.IsPlayer())
            {
                weaponOnTheGround.WeaponLife--;
            }
            // Once WeaponCarried is cleared, the character no longer holds the weapon; the ground
            // copy replaces it.
            character.WeaponCarried = 0;
        }

        // Cached for the updates. It may be null, and every use checks for that.
        headSpriteManager = character.GetComponentInChildren<HeadSpriteManager>();
    }

    // Update is called once per frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // While paused nothing moves and FallForce keeps its value, so the arc resumes where it
        // stopped.
        if (character.IsPaused)
        {
            return;
        }

        if (ended == false)
        {
            // Landing needs both a downward FallForce and a height at or below zero. The first
            // updates, when force is still positive, therefore cannot land.
            if (character.FallForce < 0f && character.Hauteur <= 0)
            {
                // base sonore : fait un très bel effet
                soundManager.PlayDelayedSoundEffect(soundManager.hitTheGround, 0, 1);

                character.FullGroundTrigger.enabled = false;
                character.WrapperCollider.enabled = false;

                // A player with a non-zero KO value passes it to InvokeEndOfFall; every other case
                // passes 0.5.
                if (character.IsPlayer() && character.GetComponent<PlayableChar>().KO != 0)
                {
                    character.InvokeEndOfFall(character.GetComponent<PlayableChar>().KO);
                }
                else
                {
                    character.InvokeEndOfFall(0.5f);
                }

                if (impactGround != null)
                {
                    // No ground impact is shown while JumpInWaterOrAcid is set.
                    if (!character.JumpInWaterOrAcid)
                    {
                        character.LaunchImpactGround(impactGround);
                    }
                }

                // Snaps back to exactly height zero, removing any overshoot from the last step.
                character.transform.localPosition = new Vector3(character.transform.localPosition.x, 0f, character.transform.localPosition.z);
                character.Hauteur = 0f;
                character.VitesseX = 0f;
                character.VitesseY = 0f;

                ended = true;
                character.HurtBoxTrigger.enabled = false;

                // Turns off the hurt box, which exit turns back on, and stops simulating the
                // animator's rigid body.
                character.AnimatorRigidBody.simulated = false;
            }
            else
            {
                // Calcul du déplacement
                float Translate = character.FallForce * Time.deltaTime;

                // On l'applique
                character.transform.Translate(0, Translate, 0);
                // Hauteur follows each translation so it keeps matching the height that the
                // landing test reads.
                character.Hauteur += Translate;

                // At or above zero the air pose is shown. A negative value means the last downward
                // step went below ground; the ground pose shows for that frame, and the next
                // update lands.
                if (character.Hauteur >= 0)
                {
                    character.ForceAirFallSprite();
                    if (headSpriteManager != null)
                    {
                        headSpriteManager.forcePosition = headSpriteManager.airFallHeadPosition;
                        headSpriteManager.forceHead = headSpriteManager.airFallHeadIndex;
                    }
                }
                else
                {
                    character.ForceGroundFallSprite();
                    if (headSpriteManager != null)
                    {
                        headSpriteManager.forcePosition = headSpriteManager.groundFallHeadPosition;
                        headSpriteManager.forceHead = headSpriteManager.groundFallHeadIndex;
                    }
                }

                // Gravity lowers FallForce each frame until it passes -forceInitiale, then it is
                // held there. With 7.5 and 25 that happens 0.6 s after entry, about when the arc
                // returns to its start height.
                if (character.FallForce > -forceInitiale)
                {
                    character.FallForce -= Time.deltaTime * gravite;
                }
                else
                {
                    character.FallForce = -forceInitiale;
                }
            }
        }
        else
        {
            // After landing, and until the state is left, each update keeps the character at
            // height zero with no speed.
            character.transform.localPosition = new Vector3(character.transform.localPosition.x, 0f, character.transform.localPosition.z);
            character.Hauteur = 0f;
            character.VitesseX = 0f;
            character.VitesseY = 0f;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Restores the colliders that landing turned off and clears IsFalling. The head overrides
        // go back to zero so the normal head sprites apply again.
        character.WrapperCollider.enabled = true;
        character.HurtBoxTrigger.enabled = true;
        character.IsFalling = false;
        animator.applyRootMotion = true;
        if (headSpriteManager != null)
        {
            headSpriteManager.forcePosition = Vector2.zero;
            headSpriteManager.forceHead = 0;
        }
    }
}
