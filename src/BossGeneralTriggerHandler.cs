/*
 * Turns 2D trigger contacts into boss damage and reactions. A thrown player weapon that touches
 * the boss's ground trigger knocks the boss down directly. A player's kick, punch or weapon
 * trigger first stores impact offsets and a weapon bonus in fields, then calls playerHit.
 * playerHit answers a dodge with a punch-loop counter; otherwise it applies damage, combo and
 * score, turns the boss toward the hitter and picks a reaction: a Constitution damage buffer, an
 * instant or 0.1 s delayed knockdown through MakeItFall or MakeItFallFromAir, or a small push with
 * an impact effect and sound. The busy flag stays set from a delayed knockdown until its fall
 * call, which blocks extra damage in between.
 */
using UnityEngine;

public class BossGeneralTriggerHandler : MonoBehaviour
{
    public GameObject impactHit;
    public GameObject impactFall;
    protected BossGeneralStateMachine bossGeneral;

    protected PlayableChar player1;
    protected PlayableChar player2;
    HeadSpriteManager headSpriteManager;

    private GlobalDataManager globalDataManager;
    private SoundFXManager soundFXManager;
    /// <summary>
    /// Set in OnTriggerEnter2D just before each playerHit call and read only by
    /// InstantiateImpactFall. For a weapon trigger both equal the weapon box width, with X signed
    /// by the hitter's facing; otherwise both are zero.
    /// </summary>
    private float Xmodifier;
    private float Ymodifier;
    /// <summary>
    /// Added on top of the damage in playerHit: 5 when the contact is the hitter's own
    /// WeaponTrigger, else 0. It is not added to the Constitution buffer.
    /// </summary>
    private int weaponDamageBonus;
    protected Collider2D otherCollider;
    /// <summary>
    /// Offset of the hitting collider, multiplied by the hitter wrapper's scale when placing
    /// impacts so that it mirrors with facing.
    /// </summary>
    Vector2 otherOffset;

    bool busy; //busy pour que le debut de la frame ou le player peut encore toucher pas des degats en trop 

    public virtual void Start()
    {
        // Needs an AbstractAudio component on this object or a child; the hit path looks it up
        // again if the reference is null.
        soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        bossGeneral = GetComponent<BossGeneralStateMachine>();
        // Players are found by scene path. player2 is only looked up in two-player saves and
        // otherwise stays null.
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        if (globalDataManager.currentSaveData.Nb_players == 2)
        {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
        headSpriteManager = bossGeneral.GetComponentInChildren<HeadSpriteManager>();
    }

    void Update()
    {
        // If player 1 is game over while player 2 exists, player 2 moves into the player1 slot and
        // player2 becomes null. Later hits and kills by that player then go through the player1
        // branch and set p1KilledMe.
        if (player1.GameOver && player2 != null)
        {
            player1 = player2;
            player2 = null;
        }
    }
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Stored before the pause check, so it also records contacts that are then ignored.
        otherCollider = other;
        if (bossGeneral == null || bossGeneral.IsPaused)
        {
            return;
        }
        if (other.tag=="playerWeaponThrown")
        {
            // Counts only while the boss is not already falling and the box collider on the weapon
            // parent's child at index 1 touches the boss ground trigger. This path skips the
            // Dodge, Invincible and busy checks of playerHit.
            if (!bossGeneral.IsFalling && !bossGeneral.IsFallingFromAir && other.transform.parent.GetChild(1).GetComponent<BoxCollider2D>().IsTouching(bossGeneral.GroundTrigger))
            {
                if (soundFXManager!= null)
                {
                    soundFXManager.PlayKnockDownHurts(0);
                }
                WeaponOnTheGround weapon = other.transform.parent.GetComponent<WeaponOnTheGround>();
                bossGeneral.Life -= weapon.Attack;
                 // The boss faces right when the weapon's tombeX is negative.
                 bossGeneral.PositionRight = weapon.tombeX < 0;
                bossGeneral.IsFalling = true;
            }
        }
        else if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
        {
            if (player1.IsControllable)
            {
                bool useWeaponYModifier = other == player1.WeaponTrigger;
                useWeaponYModifier = useWeaponYModifier || globalDataManager.currentSaveData.Nb_players == 2 && player2 != null && other == player2.WeaponTrigger;

                if (useWeaponYModifier)
                {
                    // Example: a weapon box 0.6 wide held by a player facing left gives Ymodifier
                    // 0.6 and Xmodifier -0.6.
                    Ymodifier = other.GetComponent<BoxCollider2D>().size.x;
                    float sens = player1.PositionRight ? 1f : -1f;
                    Xmodifier = other.GetComponent<BoxCollider2D>().size.x * sens;
                }
                else
                {
                    Ymodifier = 0;
                    Xmodifier = 0;
                }
                otherOffset = other.offset;

                if (other == player1.WeaponTrigger)
                {
                    weaponDamageBonus = 5;
                }
                else
                {
                    weaponDamageBonus = 0;
                }
                playerHit(player1);
            }
        }
        else if (globalDataManager.currentSaveData.Nb_players == 2 && player2 != null)
        {
            // Reached only when the collider is none of player1's triggers and a second player
            // exists.
            if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
            {
                if (player2.IsControllable)
                {
                    bool useWeaponYModifier = other == player1.WeaponTrigger;
                    useWeaponYModifier = useWeaponYModifier || globalDataManager.currentSaveData.Nb_players == 2 && other == player2.WeaponTrigger;

                    if (useWeaponYModifier)
                    {
                        Ymodifier = other.GetComponent<BoxCollider2D>().size.x;

                        float sens = player2.PositionRight ? 1f : -1f;
                        Xmodifier = other.GetComponent<BoxCollider2D>().size.x * sens;
                    }
                    else
                    {
                        Ymodifier = 0;
                        Xmodifier = 0;
                    }

                    otherOffset = other.offset;

                    if (other == player2.WeaponTrigger)
                    {
                        weaponDamageBonus = 5;
                    }
                    else
                    {
                        weaponDamageBonus = 0;
                    }
                    playerHit(player2);
                }
            }    
        }
    }

    protected virtual void playerHit(PlayableChar player)
    {
        // A dodging boss takes no damage. The hitter is block-stunned, the boss starts a
        // three-loop punch counter with its timer reset, and Dodge is cleared so the next hit
        // lands normally.
        if (bossGeneral.Dodge)
        {
            player.BlockStun = true;
            bossGeneral.IsPunching = true;
            bossGeneral.CharAnimator.Play("punchLoop1_start");
            bossGeneral.PunchLoop = 3;
            bossGeneral.punchLoopTimer = bossGeneral.punchLoopCD;
            bossGeneral.Dodge = false;
            bossGeneral.PositionFrozen = false;
            return;
        }
        // Returns before the kill check as well, so an invincible boss records no killer here.
        if (bossGeneral.Invincible)
        {
            return;
        }
        // Damage needs no pending delayed fall, a boss that is not falling, and the player's
        // ground trigger touching the boss's.
        if (!busy && !bossGeneral.IsFalling && !bossGeneral.IsFallingFromAir && player.GroundTrigger.IsTouching(bossGeneral.GroundTrigger))
        {
            player.CanCombo = true;

            //On lui signale qu'il faut qu'il devienne actif
            EnemiesToPlayersLinker enemiesToPlayersLinker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
            // Registers the boss as active against this player through the linker on the main
            // camera.
            enemiesToPlayersLinker.SetEnemyActif(bossGeneral, player);

            bossGeneral.IsControllable = false;
            int damages = player.Attack;
            player.Combo++;
            player.Score += 5;

            if (player.FuryActivated)
            {
                // Example: Attack 10 with a fury modifier of 1.5 gives 15, so a weapon hit then
                // removes 20 life.
                damages = (int)Mathf.Round((damages * player.furyAttackDamageModifier));
            }

            bossGeneral.Life -= damages+ weaponDamageBonus;
            // Weapon durability drops only for weapon hits made on the ground (JumpPhase 0).
            if (weaponDamageBonus!=0 && player.JumpPhase==0)
            {
                player.WeaponLife--;
            }
            // Each point of damage taken while charging adds 3 bonus damage, so 4 taken costs the
            // boss 12 more life.
            if (player.damagesTakenDuringCharge>0)
            {
                bossGeneral.Life -= player.damagesTakenDuringCharge * 3;
                Debug.Log(player.damagesTakenDuringCharge * 3 + " degats bonus");
            }
            // The boss turns to face the hitter. A negative wrapper x scale is treated as facing
            // right, and Flip runs only when the scale and PositionRight disagree.
            bossGeneral.PositionRight = !player.PositionRight;
            if ((bossGeneral.Wrapper.transform.localScale.x < 0) != bossGeneral.PositionRight)
            {
                bossGeneral.Flip();
            }
            
            
                // With a nonzero Constitution, only the buffer decides the reaction. Damage before
                // bonuses adds up within a window that each hit restarts; going past Constitution
                // knocks the boss down from the air and empties the buffer. Example: Constitution
                // 30 with hits of 12 gives 12, 24, then 36, so the third hit knocks down. No
                // impact effects are spawned in this branch.
                if (bossGeneral.Constitution != 0)
                {                  
                    bossGeneral.damagesBuffer += damages;
                    bossGeneral.resetDamagesBufferTimer(bossGeneral.damagesBufferDuration);

                    if (bossGeneral.damagesBuffer > bossGeneral.Constitution)
                    {
                        bossGeneral.IsFallingFromAir = true;
                        bossGeneral.damagesBuffer = 0;
                    }
                    else
                    {
                        bossGeneral.IsFallingFromAir = false;
                        bossGeneral.IsHit = true;
                    }
                }
                else
                {
                    if (player.IsAttackingKnockDown) //on entre dans la partie "on l'envoi bouler si on tape dans le vol"
                    {
                        
                        if (player.JumpPhase != 0) //attaque du vol
                        {
                            // A hit made during the hitter's jump knocks the boss down at once.
                            MakeItFallFromAir();
                            if (soundFXManager != null)
                            {
                                soundFXManager.PlayKnockDownHurts(0);
                            }
                        }
                        else if (player.IsAttackingToss) //attaque dos retourne (on attend la frame de l'atterrissage)
                        {
                            // The hurt box is turned off, the weapon sprite hidden and busy set,
                            // so no further hit lands in the 0.1 s before MakeItFall, which undoes
                            // all three. The hit sprite and head are forced meanwhile.
                            bossGeneral.HurtBoxTrigger.enabled = false;
                            if (bossGeneral.WeaponTrigger != null)
                            {
                                bossGeneral.WeaponTrigger.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                            }
                            busy = true;
                            Invoke("MakeItFall", 0.1f);
                            if (soundFXManager != null)
                            {
                                soundFXManager.PlayKnockDownHurts(0);
                            }
                            bossGeneral.ForceHitSprite();
                            if (headSpriteManager != null)
                            {
                                headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
                                headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
                            }
                        }
                        else //tout autre attaque knockdown au sol
                        {
                            // Same guard as the toss case, but the delayed call is
                            // MakeItFallFromAir.
                            bossGeneral.HurtBoxTrigger.enabled = false;
                            if (bossGeneral.WeaponTrigger != null)
                            {
                                bossGeneral.WeaponTrigger.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                            }
                            busy = true;
                            if (soundFXManager != null)
                            {
                                soundFXManager.PlayKnockDownHurts(0);
                            }
                            Invoke("MakeItFallFromAir", 0.1f);
                            bossGeneral.ForceHitSprite();
                            if (headSpriteManager != null)
                            {
                                headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
                                headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
                            }
                        }
                    }
                    else //n'est pas une attaque qui knockdown, mais ça le force à bouger un peu par contre
                    {
                        bossGeneral.IsHit = true;
                        if (player.PositionRight)
                        {
                            // Pushes the boss away from the hitter at a quarter of the configured
                            // speed times the frame time.
                            bossGeneral.RigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 4, 0);
                        }
                        else
                        {
                            bossGeneral.RigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 4, 0);
                        }
                    }
                    

                    //impacts
                    if (impactHit != null && bossGeneral.IsHit)
                    {
                        if (soundFXManager == null)
                        {
                            soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                        }
                        InstantiateImpactHit(player);
                        soundFXManager.PlayNormalHurt(0);
                    }
                    else if (impactFall != null)
                    {
                        if (bossGeneral.IsFalling || bossGeneral.IsFallingFromAir)
                        {
                            if (soundFXManager == null)
                            {
                                soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                            }
                            InstantiateImpactFall(player);
                            soundFXManager.PlayKnockDownHurts(0);
                        }
                    }
                }

        }
        
        // Runs even when the guards above skipped the damage, so a boss already at zero life
        // records any hitter that reaches this point.
        if (bossGeneral.Life <= 0)
        {
            if (player == player1)
            {
                bossGeneral.p1KilledMe = true;
            }
            else
            {
                bossGeneral.p2KilledMe = true;
            }
        }
    }

    protected void InstantiateImpactFall(PlayableChar player)
    {
        // The impact sits at the hitter's wrapper plus the collider offset mirrored by the wrapper
        // scale, shifted by the weapon modifiers, and 0.2 closer in z. Example: wrapper x 2,
        // offset x 0.5, scale -1 and Xmodifier -0.6 give x 0.9.
        float x = player.WrapperPosition.x + otherOffset.x * player.Wrapper.transform.localScale.x + Xmodifier;
        float y = player.WrapperPosition.y + otherOffset.y * player.Wrapper.transform.localScale.y + Ymodifier;
        GameObject impact = Instantiate(impactFall, new Vector3(x, y, player.WrapperPosition.z - 0.2f), new Quaternion());
        impact.GetComponent<SpriteRenderer>().sortingOrder = bossGeneral.CharRenderer.sortingOrder;
    }
    protected void InstantiateImpactHit(PlayableChar player)
    {
        // Same placement as the fall impact, but without the weapon modifiers.
        float x = player.WrapperPosition.x + otherOffset.x * player.Wrapper.transform.localScale.x;
        float y = player.WrapperPosition.y + otherOffset.y * player.Wrapper.transform.localScale.y;

        GameObject impact = Instantiate(impactHit, new Vector3(x, y, player.WrapperPosition.z - 0.2f), new Quaternion());
        impact.GetComponent<SpriteRenderer>().sortingOrder = bossGeneral.CharRenderer.sortingOrder;
    }
    public void MakeItFall()
    {
        // Called through Invoke 0.1 s after a toss knockdown. It clears busy, drops the forced
        // sprite, restores the hurt box and weapon sprite, then cancels any other pending
        // MakeItFall call.
        busy = false;
        bossGeneral.RemoveForceSprite();
        bossGeneral.IsFalling = true;
        bossGeneral.HurtBoxTrigger.enabled = true;
        if (bossGeneral.WeaponTrigger != null)
        {
            bossGeneral.WeaponTrigger.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }

        CancelInvoke("MakeItFall");
    }

    public void MakeItFallFromAir()
    {
        // Ends both the delayed ground knockdown and the immediate air-attack path in the same
        // way, but sets IsFallingFromAir instead of IsFalling.
        busy = false;
        bossGeneral.RemoveForceSprite();
        bossGeneral.IsFallingFromAir = true;
        bossGeneral.HurtBoxTrigger.enabled = true;
        if (bossGeneral.WeaponTrigger != null)
        {
            bossGeneral.WeaponTrigger.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }

        CancelInvoke("MakeItFallFromAir");
    }

    //UTILS
    Collider2D findCollider2DByName(Collider2D[] tCollider, string nom)
            {
        // Linear search that returns the first collider whose name matches, or null. The loop body
        // runs before the length test, so the array needs at least one element.
        int i = 0;
        Collider2D trouve = null;
        do
        {
            if (tCollider[i].name== nom)
            {
                trouve = tCollider[i];
            }
            i++;                          
        }
        while (trouve == null && i < tCollider.Length);
        return trouve;
    }
}
