/*
 * Runs a fall from the air in three phases. On entry it plays the fall and hurt sounds, stops
 * movement, and picks a horizontal direction opposite to the facing. It freezes an enemy's
 * position and reassigns the attackers of its player, or turns a player around if asked. It drops
 * any carried weapon and forces the air-fall sprites. Update rises at 2 units/s to 0.3 above the
 * entry height, then descends at 2 units/s to zero. On reaching zero it lands once, with a sound,
 * a snap to the ground, ground sprites, InvokeEndOfFall and an impact. Phase 2 has no case, so
 * later updates only keep an enemy Busy. Exit clears the speeds, root motion and forced sprites,
 * and unfreezes an enemy.
 */
using UnityEngine;

public class Boss6FallFromAir : StateMachineBehaviour
{
    Character character;
    /// <summary>
    /// -1 when facing right, 1 when facing left; this sign drives the animator's vitesseX and the
    /// weapon drop direction.
    /// </summary>
    int directionFall;
    /// <summary>
    /// 0 rising, 1 descending, 2 landed.
    /// </summary>
    int phase;
    /// <summary>
    /// Peak of the hop; for example, an entry Hauteur of 1.0 gives 1.3, which is 0.15 s up and 0.65
    /// s down at 2 units/s.
    /// </summary>
    float hauteurAAtteindre;
    HeadSpriteManager headSpriteManager;
    public GameObject impactGround;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        character = animator.GetComponent<Character>();
        headSpriteManager = character.GetComponentInChildren<HeadSpriteManager>();

        // The fall sound plays only for enemies, while the hurt sound below plays for any
        // character after 0.1 s.
        var fallSound = GameObject.Find(character.Wrapper.name + "/audio/fall");
        if (character.IsEnemy() && fallSound != null)
        {
        
            fallSound.GetComponent<AudioSource>().Play();
        }
        
        var hit2Sound = GameObject.Find(character.Wrapper.name + "/audio/hurt2");
        if (hit2Sound != null)
        {


            hit2Sound.GetComponent<AudioSource>().PlayDelayed(0.1f);
        }
        character.IsAttackingKnockDown = false;
        character.RigidBody.velocity = Vector2.zero;

        character.JumpPhase = 0;
        character.IsWalking = false;
        character.IsKicking = false;
        character.IsControllable = false;
        // Only the air-fall flag is set here; IsFalling belongs to the ground fall.
        character.IsFalling = false;
        character.IsFallingFromAir = true;

        animator.applyRootMotion = true;
        character.ForceAirFallSprite();

        character.VitesseX = 0;
        character.VitesseY = 0;
        directionFall = character.PositionRight ? -1 : 1;

        hauteurAAtteindre = character.Hauteur + 0.3f;

        if (character.IsEnemy())
        {
            var e = character.GetComponent<EnemyStateMachine>();
            // In Boss6StateMachine.UpdatePositionRight, a frozen position skips the facing update,
            // so the enemy keeps its facing while it falls.
            e.PositionFrozen = true;
            if (e.AttachedPlayer != null)
            {
                Camera.main.GetComponent<EnemiesToPlayersLinker>().ReassignAttackFrontAndBack(e.AttachedPlayer);
            }
        } else if (character.IsPlayer())
        {
            var p = (PlayableChar) character;
            // The turn is applied once and the flag is cleared, so it does not repeat on the next
            // fall.
            if (p.TurnFallingPlayer)
            {
                p.PositionRight = !p.PositionRight;
                p.Flip();
                p.TurnFallingPlayer = false;
            }
        }

        if (character.WeaponCarried != 0)
        {
            //On déssine l'arme

            float directionFall = this.directionFall * 0.5f;

            float y = character.transform.localPosition.y + character.GetComponentInChildren<Weapon>().transform.localPosition.y;

            GameObject allWeaponModels = GameObject.Find("boss6WeaponsModels");

            GameObject weaponModel = allWeaponModels.transform.GetChild(character.WeaponCarried - 1).gameObject;

            GameObject weaponOnTheGround = Instantiate(weaponModel, character.WrapperPosition, new Quaternion());
            if (character.Wrapper.transform.parent != null)
            {
                weaponOnTheGround.transform.parent = character.Wrapper.transform.parent;
            }
            weaponOnTheGround.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            weaponOnTheGround.GetComponent<BoxCollider2D>().enabled = true;

            if (!character.PositionRight)
                weaponOnTheGround.transform.localScale = new Vector3(-1 * weaponOnTheGround.transform.localScale.x, weaponOnTheGround.transform.localScale.y, weaponOnTheGround.transform.localScale.z);
            weaponOnTheGround.GetComponent<WeaponOnTheGround>().Tombe(y, directionFall);
            var wOTG = weaponOnTheGround.GetComponent<WeaponOnTheGround>();
            wOTG.WeaponLife = character.WeaponLife;
            character.WeaponCarried = 0;
        }

        if (headSpriteManager != null)
        {
            headSpriteManager.forcePosition = headSpriteManager.airFallHeadPosition;
            headSpriteManager.forceHead = headSpriteManager.airFallHeadIndex;
        }

        phase = 0;
    }


    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (character.IsPaused)
        {
            return;
        }

        // Keeps an enemy's currentState at Busy on every unpaused frame, including the frames
        // after landing.
        if (character.IsEnemy())
        {
            var enemy = character.GetComponent<EnemyStateMachine>();
            if (enemy.currentState != EnemyStateMachine.Etat.Busy)
            {
                enemy.currentState = EnemyStateMachine.Etat.Busy;
            }
        }
        switch (phase)
        {
            case 0:
                if (character.Hauteur < hauteurAAtteindre)
                {
                    var translation = Time.deltaTime * 2f;
                    character.Hauteur += translation;
                    animator.transform.Translate(new Vector3(0, translation, 0));
                    // Sets the horizontal animator speed to ±200 on each rising and descending
                    // frame.
                    animator.SetFloat("vitesseX", directionFall * 200);
                }
                else
                {
                    // The switch to descent happens on a frame with no movement.
                    phase = 1;
                }
                break;
            case 1:
                if (character.Hauteur > 0)
                {
                    // The last descending frame can overshoot below zero; the landing branch
                    // corrects this.
                    var translation = -Time.deltaTime * 2f;
                    character.Hauteur += translation;
                    animator.transform.Translate(new Vector3(0, translation, 0));
                    animator.SetFloat("vitesseX", directionFall * 200);
                }
                else
                {
                    phase = 2;
                    var groundHit = GameObject.Find(character.Wrapper.name + "/audio/groundHit");
                    if (groundHit != null)
                    {
                        groundHit.GetComponent<AudioSource>().Play();
                    }

                    character.Hauteur = 0;
                    // Snaps the transform's local y to the corrected height of zero, so the sprite
                    // and Hauteur agree.
                    animator.transform.localPosition = new Vector3(animator.transform.localPosition.x, character.Hauteur, animator.transform.localPosition.z);
                    character.VitesseX = 0;
                    character.VitesseY = 0;
                    character.ForceGroundFallSprite();
                    if (headSpriteManager != null)
                    {
                        headSpriteManager.forcePosition = headSpriteManager.groundFallHeadPosition;
                        headSpriteManager.forceHead = headSpriteManager.groundFallHeadIndex;
                    }

                    // A player with a nonzero KO passes KO to InvokeEndOfFall; everyone else
                    // passes 0.5.
                    if (character.IsPlayer())
                    {
                        var player = character.GetComponent<PlayableChar>();
                        if (player.KO != 0)
                        {
                            character.InvokeEndOfFall(player.KO);
                        } else
                        {
                            character.InvokeEndOfFall(0.5f);
                        }
                    }
                    else
                    {
                        character.InvokeEndOfFall(0.5f);
                    }

                    // The impact spawns only on the landing frame, because phase 2 never re-enters
                    // this branch.
                    if (impactGround != null)
                    {
                        FallFromAir.InstantiateImpactGround(character, impactGround);
                    }
                }
                break;
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        character.VitesseX = 0;
        character.VitesseY = 0;
        // Turns root motion off on exit.
        animator.applyRootMotion = false;
        character.RemoveForceSprite();
        character.IsFallingFromAir = false;
        if (headSpriteManager != null)
        {
            headSpriteManager.forcePosition = Vector2.zero;
            headSpriteManager.forceHead = 0;
        }

        if (character.IsEnemy())
        {
            // Lets the enemy update its facing again.
            character.GetComponent<EnemyStateMachine>().PositionFrozen = false;
        }
    }
}
