/*
 * Runs a character's knock-down fall on the ground and drops any weapon it carries. On entry it
 * clears movement and attack flags, gives the character an upward FallForce and a gravity, and
 * plays a death or hurt sound. If a weapon is carried, a copy of the matching model is spawned as
 * a ground weapon. Each unpaused update moves the character by FallForce, tracks Hauteur, swaps
 * between air and ground fall sprites, and lowers FallForce until it is clamped at minus the
 * starting force. Once the force is downward and Hauteur is at or below zero, the landing sound
 * and impact play once, InvokeEndOfFall is called on that frame and on each later landing frame,
 * and height and speeds are zeroed.
 */
using UnityEngine;

public class Boss6Fall : StateMachineBehaviour
{
    Character character;
    /// <summary>
    /// Becomes true on the first landing frame, so the sound and the impact are not repeated on the
    /// frames that follow.
    /// </summary>
    bool ended = false;
    /// <summary>
    /// Amount subtracted from FallForce per second: 25 normally, 5 for a dead character whose
    /// wrapper name starts with "boss".
    /// </summary>
    float gravite;
    /// <summary>
    /// Starting upward force, which is also the size of the downward clamp on FallForce in
    /// OnStateUpdate.
    /// </summary>
    float forceInitiale;
    HeadSpriteManager headSpriteManager;
    public GameObject impactGround;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        character = animator.GetComponent<Character>();

        // Fields persist on the behaviour between entries, so the landing flag must be reset each
        // time the state starts.
        ended = false;
        forceInitiale = 7.5f;
        // A positive force makes the character rise first: with 7.5 and gravity 25 the force
        // reaches zero after 0.3 s, about 1.1 units up.
        character.FallForce = forceInitiale;
        gravite = 25f;
        character.IsAttackingKnockDown = false;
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
            // A dead boss falls more slowly: force 4 and gravity 5 take 0.8 s to reach the peak,
            // about 1.6 units up.
            if (character.Wrapper.name.StartsWith("boss"))
            {
                gravite = 5f;
                character.FallForce = 4f;
            }
            character.Life = -1000;
            // Sounds are looked up by a path under the wrapper's name, and a missing object is
            // simply skipped.
            var dieScreamSound = GameObject.Find(character.Wrapper.name + "/audio/dieScream");
            if (dieScreamSound != null)
            {
                dieScreamSound.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            var hit2Sound = GameObject.Find(character.Wrapper.name + "/audio/hurt2");
            if (hit2Sound != null)
            {


                hit2Sound.GetComponent<AudioSource>().PlayDelayed(0.1f);
            }
        }

        character.Wrapper.layer = 9;

        // WeaponCarried is a 1-based index into the children of boss6WeaponsModels, and 0 means no
        // weapon; for example, weapon 2 uses child 1.
        if (character.WeaponCarried != 0)
        {
            //On déssine l'arme

            float directionFall = 0.5f;

            // The weapon flies opposite to the facing: -0.5 when facing right, 0.5 when facing
            // left.
            if (character.PositionRight)
                directionFall *= -1;

            // The drop height passed to Tombe is the character's local y plus the weapon's local
            // y.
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

            // Mirrors the dropped weapon's x scale when the character faces left.
            if (!character.PositionRight)
                weaponOnTheGround.transform.localScale = new Vector3(-1 * weaponOnTheGround.transform.localScale.x, weaponOnTheGround.transform.localScale.y, weaponOnTheGround.transform.localScale.z);
            weaponOnTheGround.GetComponent<WeaponOnTheGround>().Tombe(y, directionFall);
            var wOTG = weaponOnTheGround.GetComponent<WeaponOnTheGround>();
            wOTG.WeaponLife = character.WeaponLife;
            // Only a player's dropped weapon loses one point of WeaponLife.
            if (character.IsPlayer())
                wOTG.WeaponLife--;
            // Cleared so the weapon cannot be dropped a second time.
            character.WeaponCarried = 0;
        }

        headSpriteManager = character.GetComponentInChildren<HeadSpriteManager>();
    }


    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // While paused, neither the position nor FallForce changes.
        if (character.IsPaused)
        {
            return;
        }

        // Requiring a downward force keeps the first frames, which start at height zero, from
        // counting as a landing.
        if (character.FallForce < 0 && character.Hauteur <= 0)
        {
            var groundHit = GameObject.Find(character.Wrapper.name + "/audio/groundHit");
            // ended makes the ground-hit sound and the impact happen only once, on the first
            // landing frame.
            bool firstLanding = !ended;
            ended = true;
            if (groundHit != null && firstLanding)
            {
                groundHit.GetComponent<AudioSource>().Play();
            }

            if (character.IsPlayer() && character.GetComponent<PlayableChar>().KO != 0)
            {
                character.InvokeEndOfFall(character.GetComponent<PlayableChar>().KO);
            }
            else
            {
                character.InvokeEndOfFall(0.5f);
            }

            // The impact only spawns on the first landing frame, whether or not a groundHit sound
            // was found.
            if (firstLanding && impactGround != null)
            {
                FallFromAir.InstantiateImpactGround(character, impactGround);
            }

            character.Hauteur = 0;
            character.VitesseX = 0;
            character.VitesseY = 0;
        } else
        {
            // Displacement for this frame; for example, 7.5 × 0.02 s = 0.15 units up.
            float translation = character.FallForce * Time.deltaTime;
            character.transform.Translate(0, translation, 0);
            character.Hauteur += translation;
            // The air sprite shows at or above height zero, and the ground sprite shows once the
            // character has dropped below it.
            if (character.Hauteur >= 0)
            {
                character.ForceAirFallSprite();
                if (headSpriteManager != null)
                {
                    headSpriteManager.forcePosition = headSpriteManager.airFallHeadPosition;
                    headSpriteManager.forceHead = headSpriteManager.airFallHeadIndex;
                }
            } else
            {
                character.ForceGroundFallSprite();
                if (headSpriteManager != null)
                {
                    headSpriteManager.forcePosition = headSpriteManager.groundFallHeadPosition;
                    headSpriteManager.forceHead = headSpriteManager.groundFallHeadIndex;
                }
            }

            // Gravity applies until the force reaches -forceInitiale; from 7.5 that takes 0.6 s
            // with gravity 25, and the force then stays at -7.5.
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

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        character.WrapperCollider.enabled = true;
        character.FullGroundTrigger.enabled = true;
        character.HurtBoxTrigger.enabled = true;
        character.IsFalling = false;
        animator.applyRootMotion = true;
        if (headSpriteManager != null)
        {
            // Zeroes the head position and index that were forced during the fall.
            headSpriteManager.forcePosition = Vector2.zero;
            headSpriteManager.forceHead = 0;
        }
    }
}
