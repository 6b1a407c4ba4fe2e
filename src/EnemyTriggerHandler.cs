/*
 * Resolves hits landing on one enemy. OnTriggerEnter2D works out which player's kick, punch or
 * weapon trigger entered, or whether a thrown weapon did. It stores the hit geometry in fields and
 * passes player hits to playerHit. playerHit applies damage, combo and score, chooses a hit,
 * knockdown or air-fall reaction, and spawns impact effects and sounds. Start must run first to
 * cache the global data, the state machine, the players and the sound manager. The busy flag
 * blocks further hits from the moment a delayed fall is scheduled through Invoke until MakeItFall
 * or MakeItFallFromAir clears it.
 */
using UnityEngine;

public class EnemyTriggerHandler : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned by InstantiateImpactHit for ordinary hits.
    /// </summary>
    public GameObject impactHit;
    /// <summary>
    /// Prefab spawned by InstantiateImpactFall when the enemy is knocked down.
    /// </summary>
    public GameObject impactFall;

    [HideInInspector]
    public SoundFXManager soundFXManager;

    /// <summary>
    /// State machine on the same GameObject; every damage value and reaction flag in this class is
    /// written to it.
    /// </summary>
    protected EnemyStateMachine thisEnemyStateMachine;

    /// <summary>
    /// After player 1 reaches game over in a two-player game, Update moves player2 into this slot.
    /// </summary>
    protected PlayableChar player1;
    /// <summary>
    /// Stays null in a one-player save, and again after Update moves it into player1.
    /// </summary>
    protected PlayableChar player2;
    private HeadSpriteManager headSpriteManager;

    private GlobalDataManager globalDataManager;

    /// <summary>
    /// Set to 5 when the entering collider is a player's WeaponTrigger and to 0 for kicks and
    /// punches. It is added to the damage, and a nonzero value also wears the weapon down.
    /// </summary>
    protected int weaponDamageBonus;

    protected Collider2D otherCollider;

    /// <summary>
    /// Local offset of the attacking trigger, saved so the impact spawners can place effects at the
    /// point of contact.
    /// </summary>
    protected Vector2 otherOffset;

    /// <summary>
    /// Extra shift applied to knockdown effects for weapon hits, taken from the weapon box's width;
    /// 0 for bare-handed hits.
    /// </summary>
    private float Xmodifier;
    private float Ymodifier;

    /// <summary>
    /// True only while a delayed MakeItFall or MakeItFallFromAir is pending; playerHit ignores hits
    /// in that time.
    /// </summary>
    private bool busy;

    public virtual void Start()
    {
        // GameObject.Find returns null when no object has that name or path, so these lookups
        // throw if the objects are absent when Start runs.
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        thisEnemyStateMachine = GetComponent<EnemyStateMachine>();

        //Players Instance
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        // Player 2 is looked up only in two-player saves, and later code repeats the same
        // Nb_players check before touching player2.
        if (globalDataManager.currentSaveData.Nb_players == 2)
        {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
        headSpriteManager = thisEnemyStateMachine.GetComponentInChildren<HeadSpriteManager>();

        // The sound manager can end up null, which is why every play call below is guarded.
        soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
    }

       
    void Update()
    {
        // Swaps once: player2 is cleared afterwards, so the condition cannot hold again.
        if (player1.GameOver && player2 != null)
        {
            player1 = player2;
            player2 = null;
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Stored before the pause check, so it always holds the most recent contact, even while
        // paused.
        otherCollider = other;
        if (thisEnemyStateMachine == null || thisEnemyStateMachine.IsPaused)
        {
            return;
        }

        PlayableChar playerTouched = null;

        // Player 1's triggers are tested first. The p1TouchedMe flag is set even if playerHit
        // later rejects the hit.
        if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
        {
            playerTouched = player1;

            thisEnemyStateMachine.p1TouchedMe = true;

            if (other == player1.WeaponTrigger)
            {
                weaponDamageBonus = 5;
            }
            else
            {
                weaponDamageBonus = 0;
            }
        }
        else
        {
            if (globalDataManager.currentSaveData.Nb_players == 2)
            {
                if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
                {      
                    playerTouched = player2;

                    thisEnemyStateMachine.p2TouchedMe = true;

                    if (other == player2.WeaponTrigger)
                    {
                        weaponDamageBonus = 5;
                    }
                    else
                    {
                        weaponDamageBonus = 0;
                    }
                }
            }
        }

        // The thrown-weapon path ignores playerTouched. It deals damage only when the enemy is not
        // already falling and the box on the projectile parent's second child touches the enemy's
        // ground trigger. It uses the weapon's Attack, adds no combo or score, and always knocks
        // the enemy down, facing right when tombeX is negative.
        if (other.tag == "playerWeaponThrown")
        {
            if (!thisEnemyStateMachine.IsFalling && !thisEnemyStateMachine.IsFallingFromAir && other.transform.parent.GetChild(1).GetComponent<BoxCollider2D>().IsTouching(thisEnemyStateMachine.GroundTrigger))
            {
                if (soundFXManager != null)
                {
                    soundFXManager.PlayKnockDownHurts(0);
                }
                WeaponOnTheGround weaponOnTheGround = other.transform.parent.GetComponent<WeaponOnTheGround>();

                thisEnemyStateMachine.Life -= weaponOnTheGround.Attack;
                thisEnemyStateMachine.PositionRight = weaponOnTheGround.tombeX < 0;
                thisEnemyStateMachine.IsFalling = true;

            }

        }
        else if (playerTouched != null && playerTouched.IsControllable)
        {
            // Recomputed here because weaponDamageBonus alone does not say which trigger entered
            // this time.
            bool weaponIsTouched = other == player1.WeaponTrigger;
            weaponIsTouched = weaponIsTouched || (globalDataManager.currentSaveData.Nb_players == 2 && other == player2.WeaponTrigger);

            if (weaponIsTouched)
            {
                // Both modifiers use the weapon box's width, and only X is signed by the player's
                // facing. For example, a width of 0.6 gives X = +0.6 facing right or -0.6 facing
                // left, and Y = 0.6 either way.
                Ymodifier = other.GetComponent<BoxCollider2D>().size.x;
                float XBonus = (playerTouched.PositionRight) ? 1f : -1f;

                Xmodifier = other.GetComponent<BoxCollider2D>().size.x * XBonus;
            }
            else
            {
                Ymodifier = 0;
                Xmodifier = 0;
            }
            otherOffset = other.offset;
            playerHit(playerTouched);        
        }
    }

    protected virtual void playerHit(PlayableChar player)
    {
        // A hit counts only if the enemy is not busy or already falling and both ground triggers
        // overlap, which keeps the player and enemy on the same depth lane. Otherwise only the
        // kill check at the end runs.
        if (!busy && !thisEnemyStateMachine.IsFalling && !thisEnemyStateMachine.IsFallingFromAir && player.GroundTrigger.IsTouching(thisEnemyStateMachine.GroundTrigger))
        {
            player.CanCombo = true;
            thisEnemyStateMachine.RemoveForceSprite();

            // Registers this enemy as the player's active target through the linker on the main
            // camera.
            EnemiesToPlayersLinker enemyMan = Camera.main.GetComponent<EnemiesToPlayersLinker>();

            enemyMan.SetEnemyActif(thisEnemyStateMachine, player);

            thisEnemyStateMachine.IsControllable = false;

            // Worked example: Attack 10 with a fury modifier of 1.5 rounds to 15, and a weapon hit
            // adds 5, so Life drops by 20.
            int WeaponTempAttack = player.Attack;
            player.Combo++;
            player.Score += 5;
            if (player.FuryActivated)
            {
                WeaponTempAttack = (int)(Mathf.Round(WeaponTempAttack * player.furyAttackDamageModifier));
            }

            thisEnemyStateMachine.Life -= WeaponTempAttack + weaponDamageBonus;

            // Weapon durability drops only for weapon hits made on the ground (JumpPhase 0).
            if (weaponDamageBonus != 0 && player.JumpPhase == 0)
            {
                player.WeaponLife--;
            }

            // Bonus for damage taken while charging: 10 taken becomes 12 extra damage (10 × 1.2,
            // rounded) and 25 extra score. The value is not reset here.
            if (player.damagesTakenDuringCharge > 0)
            {
                thisEnemyStateMachine.Life -= Mathf.RoundToInt(player.damagesTakenDuringCharge * 1.2f);
                player.Score += 25;
                Debug.Log(Mathf.RoundToInt(player.damagesTakenDuringCharge * 1.2f) + " degats bonus");
            }

            // The enemy is turned to face the player. Flip runs when the sign of the wrapper's x
            // scale disagrees with PositionRight, where a negative x scale counts as facing right.
            thisEnemyStateMachine.PositionRight = !player.PositionRight;
            if((thisEnemyStateMachine.Wrapper.transform.localScale.x < 0f) != thisEnemyStateMachine.PositionRight)
            {
                thisEnemyStateMachine.Flip();
            }

            // An enemy with nonzero Constitution ignores knockdown moves. Attack damage, without
            // the weapon or charge bonus, accumulates in damagesBuffer, whose timer restarts on
            // each hit. With Constitution 20 and hits of 8, the buffer goes 8 and 16 (plain hits),
            // then 24, which exceeds 20, so the enemy falls from the air and the buffer empties.
            if (thisEnemyStateMachine.Constitution != 0)
            {
                thisEnemyStateMachine.damagesBuffer += WeaponTempAttack;
                thisEnemyStateMachine.resetDamagesBufferTimer(thisEnemyStateMachine.damagesBufferDuration);
                if (thisEnemyStateMachine.damagesBuffer > thisEnemyStateMachine.Constitution)
                {
                    thisEnemyStateMachine.IsFallingFromAir = true;
                    thisEnemyStateMachine.damagesBuffer = 0;
                }
                else
                {
                    thisEnemyStateMachine.IsFallingFromAir = false;
                    thisEnemyStateMachine.IsHit = true;
                }
            }
            else
            {

                // With zero Constitution, a knockdown move gives an immediate air fall if the
                // player is jumping, a ground fall after 0.1 s for a toss, and otherwise an air
                // fall after 0.1 s. Other moves give a plain hit with a small push.
                if (player.IsAttackingKnockDown)
                {
                    if (player.JumpPhase != 0)
                    {
                        MakeItFallFromAir();
                    }
                    else if (player.IsAttackingToss)
                    {
                        // The hurt box stays disabled and busy stays set for the 0.1 s delay, so
                        // no new hit registers until MakeItFall restores both.
                        thisEnemyStateMachine.HurtBoxTrigger.enabled = false;

                        if (thisEnemyStateMachine.WeaponTrigger != null)
                        {
                            thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = false;
                        }

                        busy = true;
                        Invoke("MakeItFall", 0.1f);

                        InstantiateImpactFall(player);
                        if (soundFXManager != null)           
                        {
                            soundFXManager.PlayPowerfulHurts(0);
                        }          

                        thisEnemyStateMachine.ForceHitSprite();
                        if (headSpriteManager != null)
                        {
                            headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
                            headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
                        }
                    }
                    else
                    {
                        // Same delayed sequence as the toss branch, but ending in an air fall and
                        // using the knockdown sound.
                        thisEnemyStateMachine.HurtBoxTrigger.enabled = false;

                        if (thisEnemyStateMachine.WeaponTrigger != null)
                        {
                            thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = false;
                        }

                        busy = true;
                        Invoke("MakeItFallFromAir", 0.1f);

                        InstantiateImpactFall(player);
                        if (soundFXManager != null)
                        {
                            soundFXManager.PlayKnockDownHurts(0);
                        }

                        thisEnemyStateMachine.ForceHitSprite();
                        if (headSpriteManager != null)
                        {
                            headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
                            headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
                        }
                    }

                }
                else
                {
                    thisEnemyStateMachine.IsHit = true;
                    if (player.PositionRight)
                    {
                        // Pushes the enemy away from the facing player. The speed is scaled by
                        // Time.deltaTime, so it depends on the current frame time.
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 4, 0);
                    }

                    else
                    {
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 4, 0);
                    }
                }
            }


            // The effect is chosen from the resulting flags. The delayed-fall branches have
            // already spawned their own effect, because their falling flags are only set when the
            // Invoke fires.
            if (thisEnemyStateMachine.IsHit)
            {
                if (impactHit != null)
                {
                    InstantiateImpactHit(player);
                }
                if (soundFXManager != null)
                {
                    soundFXManager.PlayNormalHurt(0);
                }
            }
            else if (thisEnemyStateMachine.IsFalling || thisEnemyStateMachine.IsFallingFromAir)
            {
                if (impactFall != null)
                {
                    InstantiateImpactFall(player);
                }
                if (soundFXManager != null)
                {
                    soundFXManager.PlayKnockDownHurts(0);
                }
            }

            // A Brigand caught mid dive kick is always knocked out of the air, whatever reaction
            // was chosen above.
            if(thisEnemyStateMachine.GetType() == typeof(BrigandStateMachine) && ((BrigandStateMachine)thisEnemyStateMachine).IsDiveKicking)
            {
                MakeItFallFromAir();
            }

        }

        // Kill credit: any player other than the one currently in player1 counts as player 2.
        if (thisEnemyStateMachine.Life <= 0)
        {
            
            if(player == player1)
            {
                thisEnemyStateMachine.p1KilledMe = true;
            }
            else
            {
                thisEnemyStateMachine.p2KilledMe = true;
            }
        }
    }

    protected void InstantiateImpactFall(PlayableChar player)
    {
        // The attacking trigger's offset is multiplied by the wrapper scale so it mirrors when the
        // player is flipped. For example, wrapper x 3, offset x 0.4, scale x -1 and Xmodifier -0.6
        // give x = 2.0.
        float XPosition= player.WrapperPosition.x + otherOffset.x * player.Wrapper.transform.localScale.x + Xmodifier;
        float YPosition = player.WrapperPosition.y + otherOffset.y * player.Wrapper.transform.localScale.y + Ymodifier;

        // Placed 0.2 closer on z than the player, with the enemy's sorting order copied onto the
        // effect.
        GameObject impact = Instantiate(impactFall, new Vector3(XPosition, YPosition, player.WrapperPosition.z - 0.2f), new Quaternion());
        impact.GetComponent<SpriteRenderer>().sortingOrder = thisEnemyStateMachine.CharRenderer.sortingOrder;
    }

    protected void InstantiateImpactHit(PlayableChar player)
    {
        // Same placement as InstantiateImpactFall, but without the weapon modifiers.
        float XPosition = player.WrapperPosition.x + otherOffset.x * player.Wrapper.transform.localScale.x;
        float YPosition = player.WrapperPosition.y + otherOffset.y * player.Wrapper.transform.localScale.y;

        GameObject impact = Instantiate(impactHit, new Vector3(XPosition, YPosition, player.WrapperPosition.z - 0.2f), new Quaternion());
        impact.GetComponent<SpriteRenderer>().sortingOrder = thisEnemyStateMachine.CharRenderer.sortingOrder;
    }

    /// <summary>
    /// Target of the delayed Invoke. It ends the forced hit sprite, starts the ground fall, and
    /// restores the hurt box and weapon sprite. CancelInvoke drops any other pending calls with
    /// this name.
    /// </summary>
    public void MakeItFall()
    {
        busy = false;
        thisEnemyStateMachine.RemoveForceSprite();
        thisEnemyStateMachine.IsFalling = true;
        thisEnemyStateMachine.HurtBoxTrigger.enabled = true;
        if (thisEnemyStateMachine.WeaponTrigger != null)
        {
            thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = true;
        }

        CancelInvoke("MakeItFall");
    }

    /// <summary>
    /// Called both after the 0.1 s Invoke and directly, for jumping attackers and dive kicks; in
    /// every case it clears busy.
    /// </summary>
    public void MakeItFallFromAir()
    {
        busy = false;
        thisEnemyStateMachine.RemoveForceSprite();
        thisEnemyStateMachine.IsFallingFromAir = true;
        thisEnemyStateMachine.HurtBoxTrigger.enabled = true;
        if (thisEnemyStateMachine.WeaponTrigger != null)
        {
            thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = true;
        }

        CancelInvoke("MakeItFallFromAir");
    }

    /// <summary>
    /// Returns the first collider with the given name, or null. The do-while reads index 0 before
    /// checking the length, so an empty array throws IndexOutOfRangeException.
    /// </summary>
    private Collider2D findCollider2DByName(Collider2D[] tCollider, string nom)
    {
        int i = 0;
        Collider2D colliderCherched = null;
        do
        {
            if (tCollider[i].name == nom)
            {
                colliderCherched = tCollider[i];
            }
            i++;

        } while (colliderCherched == null && i < tCollider.Length);

        return colliderCherched;
    }
}
