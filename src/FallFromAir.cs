/*
 * Handles a character that is hit while airborne. Entry plays hurt sounds, marks the character
 * IsFallingFromAir and out of control, freezes an enemy in Busy or resets a player's charge, drops
 * any carried weapon, and sets a drift direction opposite to the facing. Updates then run a phase
 * counter: phase 0 lifts the character at 2 units per second until it is 0.3 above its start
 * height, phase 1 lowers it at the same rate to zero, and the move into phase 2 lands it once.
 * Phase 2 has no case, so later updates do nothing until the animator leaves the state. Exit
 * clears the forced sprites and flags and unfreezes enemies.
 */
using UnityEngine;

// Ce script calcul la position d'un personnage quand il est en l'air sans contrôle, 
// par exemple après le saut d'un player attaqué en plein saut 
public class FallFromAir : StateMachineBehaviour
{
    // gestion du character dont on doit déplacer le sprite
    private Character character;

    /// <summary>
    /// -1 when the character faces right, 1 otherwise. It sets the weapon push and the sign of the
    /// animator's vitesseX.
    /// </summary>
    private int directionFall;
    /// <summary>
    /// 0 while rising, 1 while descending, 2 once landed.
    /// </summary>
    private int phase;

    /// <summary>
    /// Top of the small lift: the entry height plus 0.3.
    /// </summary>
    private float hauteurAAtteindre;

    private HeadSpriteManager headSpriteManager;

    /// <summary>
    /// Optional landing effect prefab; when it is empty, no impact is spawned.
    /// </summary>
    public GameObject impactGround;

    private SoundManager soundManager;

    // A l'état d'entrée du calcul de saut
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Recherche du gestionnaire des sons
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Identification du character courant
        character = animator.GetComponent<Character>();
        headSpriteManager = character.GetComponentInChildren<HeadSpriteManager>();

        // on trouve le script de fall de ce character
        GameObject fallScript = GameObject.Find(character.Wrapper.name + "/audio/fall");
        // The fall cry plays only for enemies, while hurt2 plays for every character that has one.
        if (character.IsEnemy() && fallScript != null)
        {
            fallScript.GetComponent<AudioSource>().Play();
        }

        // on trouve le script de hurt de ce character
        GameObject hurtAudio = GameObject.Find(character.Wrapper.name + "/audio/hurt2");
        if (hurtAudio != null)
        {
            hurtAudio.GetComponent<AudioSource>().PlayDelayed(0.1f);
        }

        character.IsAttackingKnockDown = false;
        character.RigidBody.velocity = Vector2.zero;

        character.JumpPhase = 0;
        character.IsWalking = false;
        character.IsKicking = false;
        character.IsControllable = false;
        // IsFalling stays false here; IsFallingFromAir marks this state. JumpIntoAcid checks
        // either flag to choose its sprite.
        character.IsFalling = false;
        character.IsFallingFromAir = true;

        animator.applyRootMotion = true;
        // The air fall pose is forced immediately; landing later swaps it for the ground pose.
        character.ForceAirFallSprite();

        character.VitesseX = 0;
        character.VitesseY = 0;


        character.Wrapper.layer = 9;

        directionFall = 1;
        if (character.PositionRight)
        {
            directionFall = -1;
        }

        // Example: entering at height 0.5 sets the target to 0.8, which is reached after 0.15 s at
        // 2 units/s; the descent then takes 0.4 s.
        hauteurAAtteindre = character.Hauteur + 0.3f;

        if (character.IsEnemy())
        {
            EnemyStateMachine esm = character.GetComponent<EnemyStateMachine>();
            // Enemies are put in Busy with their position frozen for the whole fall; exit releases
            // the freeze.
            esm.currentState = EnemyStateMachine.Etat.Busy;
            esm.PositionFrozen = true;

            // Asks the linker to reassign the front and back attackers around this enemy's
            // attached player.
            Camera.main.GetComponent<EnemiesToPlayersLinker>().ReassignAttackFrontAndBack(esm.AttachedPlayer);
        }
        else if (character.IsPlayer())
        {
            // A player loses any built-up charge. If TurnFallingPlayer was set, the player is
            // flipped to face the other way once and the flag is cleared.
            PlayableChar pc = (PlayableChar)character;
            pc.ResetCharge();
            if (pc.TurnFallingPlayer)
            {
                pc.PositionRight = !pc.PositionRight;
                pc.Flip();
                pc.TurnFallingPlayer = false;
            }
        }

        // Si on a une arme, on la fait sauter
        if (character.WeaponCarried != 0)
        {
            // The push of 0.5 follows directionFall, so the weapon flies out behind the facing
            // side.
            float forceMagnitudeX = 0.5f * directionFall;

            // Same drop sequence as on a ground knockdown: copy the model at index WeaponCarried -
            // 1, parent it beside the character, show it, mirror it for a left-facing character,
            // launch it with Tombe, and pass on the weapon life, minus one for a player.
            float Ycalc = character.transform.localPosition.y + character.GetComponentInChildren<Weapon>().transform.localPosition.y;
            Debug.Log(GameObject.Find("weaponsModels").transform.GetChild(character.WeaponCarried - 1).name);
            GameObject newWeapon = GameObject.Find("weaponsModels").transform.GetChild(character.WeaponCarried - 1).gameObject;

            GameObject temporaryWeapon = Instantiate(newWeapon, character.WrapperPosition, new Quaternion());

            // on rattache son wrapper
            if (character.Wrapper.transform.parent != null)
            {
                temporaryWeapon.transform.parent = character.Wrapper.transform.parent;
            }

            temporaryWeapon.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            temporaryWeapon.GetComponent<BoxCollider2D>().enabled = true;

            // Si le character n'est pas tourné vers la droite
            if (character.PositionRight == false)
            {
                temporaryWeapon.transform.localScale =
                    new Vector3(
                        -1 * temporaryWeapon.transform.localScale.x,
                        temporaryWeapon.transform.localScale.y,
                        temporaryWeapon.transform.localScale.z);
            }

            temporaryWeapon.GetComponent<WeaponOnTheGround>().Tombe(Ycalc, forceMagnitudeX);

            WeaponOnTheGround weaponOnTheGround = temporaryWeapon.GetComponent<WeaponOnTheGround>();
            weaponOnTheGround.WeaponLife = character.WeaponLife;
            if (character.IsPlayer())
            {
                weaponOnTheGround.WeaponLife--;
            }
            character.WeaponCarried = 0;
        }

        // The head overrides match the air pose until landing.
        if (headSpriteManager != null)
        {
            headSpriteManager.forcePosition = headSpriteManager.airFallHeadPosition;
            headSpriteManager.forceHead = headSpriteManager.airFallHeadIndex;
        }

        phase = 0;
    }

    // Update is called once per frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Pause freezes the phase and the height; movement continues from the same point
        // afterwards.
        if (character.IsPaused)
        {
            return;
        }

        // Every update puts the enemy back in Busy if its state was changed, so it stays Busy for
        // the whole fall.
        if (character.IsEnemy())
        {
            EnemyStateMachine esm = character.GetComponent<EnemyStateMachine>();
            if (esm.currentState != EnemyStateMachine.Etat.Busy)
            {
                esm.currentState = EnemyStateMachine.Etat.Busy;
            }
        }

        switch (phase)
        {
            case 0:
                // Rises at a fixed 2 units/s rather than on a force curve. Each step is added to
                // both Hauteur and the transform so the two move together.
                if (character.Hauteur < hauteurAAtteindre)
                {
                    float Translate = Time.deltaTime * 2;
                    character.Hauteur += Translate;
                    animator.transform.Translate(new Vector3(0, Translate, 0));

                    // The sideways drift goes through the animator parameter vitesseX, set each
                    // frame to 200 times the direction.
                    animator.SetFloat("vitesseX", directionFall * 200);
                }
                else
                {
                    // The switch to descent happens on the first frame at or above the target,
                    // without moving that frame; any overshoot from the last step is kept.
                    phase = 1;
                }
                break;

            case 1:
                if (character.Hauteur > 0)
                {
                    // Descends at the same 2 units/s. The last step can take Hauteur slightly
                    // below zero, and the landing branch resets it to 0.
                    float Translate = -Time.deltaTime * 2;
                    character.Hauteur += Translate;
                    animator.transform.Translate(new Vector3(0, Translate, 0));

                    animator.SetFloat("vitesseX", directionFall * 200);
                }
                else
                {
                    // Landing runs only once, because phase 2 has no case and later updates skip
                    // the switch.
                    phase = 2;
                    character.HurtBoxTrigger.enabled = false;

                    character.AnimatorRigidBody.simulated = false;

                    // Height and transform y are both snapped to zero, removing any overshoot.
                    character.Hauteur = 0;
                    animator.transform.localPosition = new Vector3(
                        animator.transform.localPosition.x,
                        character.Hauteur,
                        animator.transform.localPosition.z);
                    character.VitesseX = 0;
                    character.VitesseY = 0;

                    // base sonore : fait un très bel effet
                    soundManager.PlayDelayedSoundEffect(soundManager.hitTheGround, 0, 1);

                    character.FullGroundTrigger.enabled = false;
                    character.WrapperCollider.enabled = false;

                    character.ForceGroundFallSprite();
                    if (headSpriteManager != null)
                    {
                        headSpriteManager.forcePosition = headSpriteManager.groundFallHeadPosition;
                        headSpriteManager.forceHead = headSpriteManager.groundFallHeadIndex;
                    }

                    // A player's non-zero KO value becomes the InvokeEndOfFall argument; everyone
                    // else passes 0.5.
                    if (character.IsPlayer())
                    {
                        PlayableChar pc = character.GetComponent<PlayableChar>();
                        if (pc.KO != 0)
                        {
                            character.InvokeEndOfFall(pc.KO);
                        }
                        else
                        {
                            character.InvokeEndOfFall(0.5f);
                        }
                    }
                    else
                    {
                        character.InvokeEndOfFall(0.5f);
                    }

                    if (impactGround != null)
                    {
                        // No impact is shown when landing in water or acid.
                        if (!character.JumpInWaterOrAcid)
                        {
                            character.LaunchImpactGround(impactGround);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Spawns the given impact prefab at the wrapper's x, 0.15 below its y and 0.01 further along
    /// z, with no rotation. The character is passed in explicitly because the method is static.
    /// </summary>
    static public void InstantiateImpactGround(Character _character, GameObject impact)
    {
        // on calcule la position d'empreinte de saut
        float impactGroundX = _character.WrapperPosition.x;
        float impactGroundY = _character.WrapperPosition.y - 0.15f;
        Instantiate(impact, new Vector3(impactGroundX, impactGroundY, _character.WrapperPosition.z + 0.01f), new Quaternion());
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        character.VitesseX = 0;
        character.VitesseY = 0;

        // Exit turns root motion off, while entry had turned it on.
        animator.applyRootMotion = false;

        character.RemoveForceSprite();

        character.IsFallingFromAir = false;

        if (headSpriteManager != null)
        {
            headSpriteManager.forcePosition = Vector2.zero;
            headSpriteManager.forceHead = 0;
        }

        // Releases the position freeze set on entry so the enemy's state machine can move it
        // again.
        if (character.IsEnemy())
        {
            character.GetComponent<EnemyStateMachine>().PositionFrozen = false;
        }
    }
}
