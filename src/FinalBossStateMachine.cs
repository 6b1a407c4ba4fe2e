/*
 * Drives the final boss each frame by counting down four skill cooldowns. When the boss is not in
 * a special move, it either starts the drug sequence or tries the skills in random order until one
 * passes its check, then raises that skill's flag. Several flags are animator parameters read
 * through properties, and animator state behaviours clear them on exit, which frees the boss
 * again. Invincibility is recomputed at the end of every Update from those flags, JumpPhase and
 * the drug state. LateUpdate applies a backward external force and a Palier-dependent scale after
 * the base class runs.
 */
using System.Collections.Generic;
using UnityEngine;

/*Script de gestion des états du Final Boss
 */



public class FinalBossStateMachine : EnemyStateMachine
{
    /// <summary>
    /// Seconds left before each skill may start again. They are counted down in Update and only
    /// tested for &gt; 0, so they can end slightly negative.
    /// </summary>
    [HideInInspector] public float shockWaveTimer;
    [HideInInspector] public float energyBallTimer;
    [HideInInspector] public float meteorCallTimer;
    [HideInInspector] public float multiJumpTimer;

    [HideInInspector] public bool electric;

    [HideInInspector] public bool startMeteorRain;
    MeteorRain meteorRain;

    [HideInInspector] public bool throwSeringue;
    Animator seringueAnim;

    /// <summary>
    /// Cooldown lengths in seconds. They are copied into the timers when a skill starts and by
    /// resetAllTimers.
    /// </summary>
    public float shockWaveCD = 4;
    public float energyBallCD = 6;
    public float meteorCallCD = 10;
    public float multiJumpCD = 7;

    /// <summary>
    /// Size of a horizontal push that LateUpdate points against the facing direction.
    /// </summary>
    public float externalForceX;

    private bool _invincible;

    public bool Invincible
    {
        get { return _invincible; }
        set { _invincible = value; }
    }

    /// <summary>
    /// Stored as an animator integer, so animator states and this script read one shared value.
    /// </summary>
    public int Palier
    {
        get { return CharAnimator.GetInteger("palier"); }
        set { CharAnimator.SetInteger("palier", value); }
    }

    /// <summary>
    /// Setting one of these animator flags to true starts the matching animation. The state
    /// behaviours set it back to false on exit, and until then every skill check refuses.
    /// </summary>
    public bool ShockWave
    {
        get { return CharAnimator.GetBool("shockWave"); }
        set { CharAnimator.SetBool("shockWave", value); }
    }

    public bool EnergyBall
    {
        get { return CharAnimator.GetBool("energyBall"); }
        set { CharAnimator.SetBool("energyBall", value); }
    }

    public bool MeteorCall
    {
        get { return CharAnimator.GetBool("meteorCall"); }
        set { CharAnimator.SetBool("meteorCall", value); }
    }

    private bool _drug;
    public bool Drug
    {
        get { return _drug; }
        set { _drug = value; }
    }

    private Projectile energyBallProjectile;

    public override void Start()
    {
        base.Start();

        //Attribution des composants
        energyBallProjectile = GetComponentInChildren<Projectile>();
        meteorRain = GetComponentInChildren<MeteorRain>();
        seringueAnim = GameObject.Find("seringue").GetComponent<Animator>();

        //Resets
        throwSeringue = false;
        // Every skill starts on full cooldown, so with the defaults the shock wave can fire after
        // 4 s at the earliest and the meteor call after 10 s.
        resetAllTimers();

        electric = false;

        //Attribution pv et Constitution
        Life = Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2 ? 400 : 300;
        CharAnimator.SetInteger("bossMaxLife", Life);
        // With 300 life this gives RoundToInt(100) + 1 = 101; with 400 it gives RoundToInt(133.33)
        // + 1 = 134.
        Constitution = Mathf.RoundToInt(Life / 3f) + 1;

        canBeDamagedByFury = false;
    }

    public void resetAllTimers()
    {
        shockWaveTimer = shockWaveCD;
        energyBallTimer = energyBallCD;
        meteorCallTimer = meteorCallCD;
        multiJumpTimer = multiJumpCD;
    }

    public override void Update()
    {
        if (IsPaused)
        {
            return;
        }

        // The base state machine is skipped during a special move or while the drug sequence is
        // pending, so it can't overwrite currentState then.
        if (!(currentState == Etat.SpecialMove || Drug))
        {
            base.Update();
        }

        IsAttackingKnockDown = true;

        if (shockWaveTimer > 0)
        {
            shockWaveTimer -= Time.deltaTime;
        }
        if (energyBallTimer > 0)
        {
            energyBallTimer -= Time.deltaTime;
        }
        if (meteorCallTimer > 0)
        {
            meteorCallTimer -= Time.deltaTime;
        }
        if (multiJumpTimer > 0)
        {
            multiJumpTimer -= Time.deltaTime;
        }
        // The flag stays set until cleared elsewhere. InvokeMeteorRain ignores calls while a rain
        // is running, so calling it every frame starts one rain at a time: 6 meteors when Palier
        // is 2, 12 otherwise.
        if (startMeteorRain)
        {

            if (Palier == 2)
            {
                meteorRain.nb = 6;

            }
            else
            {
                meteorRain.nb = 12;
            }

            meteorRain.InvokeMeteorRain();
        }

        // One-shot request. It is cleared right after being passed to the seringue animator, whose
        // own state resets throw on exit.
        if (throwSeringue)
        {
            seringueAnim.SetBool("throw", true);
            throwSeringue = false;

        }

        if (currentState != Etat.SpecialMove)
        {
            // The drug sequence only starts once the boss is fully on screen. Until then it is
            // forced to walk forward each frame.
            if (Drug)
            {
                Invincible = true;
    
                if(!isNotInScreen())
                {
                    CharAnimator.SetBool("drug", true);
                    Drug = false;
                    currentState = Etat.SpecialMove;
                }
                else
                {
                    currentState = Etat.MoveForward;
                    UpdateMoveForward();
                }
                
            }

            else
            {

                // Tries the four skills in random order without repeats. An index is drawn, that
                // skill is checked, then it is removed, so the loop ends after one start or four
                // failures. For example, drawing MeteorCall with 2 s left fails, and drawing
                // ShockWave next can start it.
                List<string> skills = new List<string> { "ShockWave", "MultiJump", "EnergyBall", "MeteorCall" };
                bool foundASkillToStartWithCurrentTimers = false;


                while(skills.Count > 0 && !foundASkillToStartWithCurrentTimers)
                {
                    int index = Random.Range(0, skills.Count);

                    switch (skills[index])
                    {

                    case "ShockWave":
                        if (CheckIfShouldStartShockWave())
                        {
                            foundASkillToStartWithCurrentTimers = true;
                            currentState = Etat.SpecialMove;

                            ShockWave = true;
                            shockWaveTimer = shockWaveCD;
                            // Pushes the other cooldowns up to at least 1.5 s so no second skill
                            // follows at once. Timers already longer are kept.
                            energyBallTimer = Mathf.Max(energyBallTimer, 1.5f);
                            meteorCallTimer = Mathf.Max(meteorCallTimer, 1.5f);
                            multiJumpTimer = Mathf.Max(multiJumpTimer, 1.5f);

                            // Lasts only until the next Update, because that frame finds the boss
                            // in a special move and resets it to 0.
                            MiseAuSolLourde = 0.9f;
                        }
                        break;

                    case "EnergyBall":

                        if (CheckIfShouldStartEnergyBall())
                        {
                            foundASkillToStartWithCurrentTimers = true;
                            currentState = Etat.SpecialMove;

                            EnergyBall = true;
                            energyBallTimer = energyBallCD;
                            shockWaveTimer = Mathf.Max(shockWaveTimer, 1.5f);
                            meteorCallTimer = Mathf.Max(meteorCallTimer, 1.5f);
                            multiJumpTimer = Mathf.Max(multiJumpTimer, 1.5f);

                        }
                        break;

                    case "MeteorCall":

                        if (CheckIfShouldStartMeteorCall())
                        {
                            foundASkillToStartWithCurrentTimers = true;
                            currentState = Etat.SpecialMove;

                            MeteorCall = true;
                            meteorCallTimer = meteorCallCD;
                            shockWaveTimer = Mathf.Max(shockWaveTimer, 1.5f);
                            energyBallTimer = Mathf.Max(energyBallTimer, 1.5f);
                            multiJumpTimer = Mathf.Max(multiJumpTimer, 1.5f);

                        }
                        break;


                    case "MultiJump":

                        if (CheckIfShouldStartMultiJump())
                        {
                            foundASkillToStartWithCurrentTimers = true;
                            currentState = Etat.SpecialMove;

                            // Only value 1 is set here. The jump states move JumpPhase to 2 and 3,
                            // and the recover states put it back to 0.
                            JumpPhase = 1;
                            multiJumpTimer = multiJumpCD;
                            shockWaveTimer = Mathf.Max(shockWaveTimer, 1.5f);
                            energyBallTimer = Mathf.Max(energyBallTimer, 1.5f);
                            meteorCallTimer = Mathf.Max(meteorCallTimer, 1.5f);


                            MiseAuSolLourde = 1f;
                        }
                        break;
                    }

                    skills.RemoveAt(index);
                }

            }
        }
        else
        {
            MiseAuSolLourde = 0;
        }

        // Recomputed every frame, so any earlier assignment this frame, such as in the drug
        // branch, is replaced by this combined result.
        Invincible = Drug || JumpPhase != 0 || ShockWave || EnergyBall || MeteorCall || CharAnimator.GetBool("drug") || CharAnimator.GetInteger("jumpLoop") != 0;
    }

    public override void LateUpdate()
    {
        if (IsPaused)
        {
            return;
        }

        // Facing right gives -1, so the push points opposite the facing direction. For example,
        // externalForceX 2 while facing right gives x = -2. The y part is kept.
        float directionMultiplier = PositionRight ? -1f : 1f;
        ExternalForce = new Vector2(directionMultiplier * externalForceX, ExternalForce.y);

        base.LateUpdate();

        // Runs after base.LateUpdate. Palier values other than 1 to 3 leave the scale and
        // projectile offset unchanged.
        switch (Palier)
        {
            case 1:
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.75f;
                break;

            case 2:
                energyBallProjectile.projectileLocalPosition.y = 1.33f;
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.8f;
                break;

            case 3:
                energyBallProjectile.projectileLocalPosition.y = 1.45f;
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.85f;
                break;
        }
    }

    /// <summary>
    /// The four checks share one gate: no skill or jump running, a player attached, boss and player
    /// controllable, cooldown elapsed, the boss walking or idle, both ground triggers touching, an
    /// on-screen test passed, and at least 0.5 units of horizontal distance. AttachedPlayer is
    /// null-checked before any use.
    /// </summary>
    bool CheckIfShouldStartShockWave()
    {
        if (Drug || ShockWave || EnergyBall || MeteorCall || JumpPhase != 0)
        {
            return false;
        }

        if (IsStandingUp)
        {
            return false;
        }

        if (AttachedPlayer == null)
        {
            return false;
        }

        if (!IsControllable)
        {
            return false;
        }

        if (shockWaveTimer > 0)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif)
        {
            return false;
        }

        if(!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger))
        {
            return false;
        }

        if(isNotInScreen())
        {
            return false;
        }

        if(!AttachedPlayer.IsControllable)
        {
            return false;
        }

        if(Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 0.5f)
        {
            return false;
        }

        return true;
    }

    bool CheckIfShouldStartEnergyBall()
    {

        if (Drug || ShockWave || EnergyBall || MeteorCall || JumpPhase != 0)
        {
            return false;
        }

        if (IsStandingUp)
        {
            return false;
        }

        if (AttachedPlayer == null)
        {
            return false;
        }

        if (!IsControllable)
        {
            return false;
        }

        if (energyBallTimer > 0)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif)
        {
            return false;
        }

        if (!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger))
        {
            return false;
        }

        if (IsOutOfScreen())
        {
            return false;
        }

        if (!AttachedPlayer.IsControllable)
        {
            return false;
        }

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 0.5f)
        {
            return false;
        }

        return true;
    }

    bool CheckIfShouldStartMeteorCall()
    {
        if(Drug || ShockWave || EnergyBall || MeteorCall || JumpPhase != 0)
        {
            return false;
        }

        // The meteor call and the multi-jump are also refused while Palier is 1.
        if(Palier == 1)
        {
            return false;
        }

        if (AttachedPlayer == null)
        {
            return false;
        }

        if (IsStandingUp)
        {
            return false;
        }

        if (!IsControllable)
        {
            return false;
        }

        if (meteorCallTimer > 0)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif)
        {
            return false;
        }

        if (!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger))
        {
            return false;
        }

        if (isNotInScreen())
        {
            return false;
        }

        if (!AttachedPlayer.IsControllable)
        {
            return false;
        }

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 0.5f)
        {
            return false;
        }

        return true;
    }

    bool CheckIfShouldStartMultiJump()
    {
        if (Drug || ShockWave || EnergyBall || MeteorCall || JumpPhase != 0)
        {
            return false;
        }

        if (AttachedPlayer == null)
        {
            return false;
        }

        if(Palier == 1)
        {
            return false;
        }

        if(IsStandingUp)
        {
            return false;
        }

        if(!IsControllable)
        {
            return false;
        }

        if(multiJumpTimer > 0)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif)
        {
            return false;
        }

        if(!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger))
        {
            return false;
        }

        if(isNotInScreen())
        {
            return false;
        }

        if(!AttachedPlayer.IsControllable)
        {
            return false;
        }

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 0.5f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the full collider width as a margin on each side. For example, x 10, width 2 and
    /// CameraXMin 8.5 gives 8 &lt;= 8.5, so the boss counts as not on screen.
    /// </summary>
    bool isNotInScreen()
    {
        bool notInScreen = false;

        if(WrapperPosition.x - WrapperCollider.size.x <= cameraMoves.CameraXMin)
        {
            notInScreen = true;
        }
        else if(WrapperPosition.x + WrapperCollider.size.x >= cameraMoves.CameraXMax)
        {
            notInScreen = true;
        }

        return notInScreen;

    }

    public override void UpdatePositionRight()
    {
        if (AttachedPlayer == null) //Si le boss n'a pas choisi de joueurs, il ne cherche pas à se retourner
        {
            return;
        }


        float playerX = AttachedPlayer.Wrapper.transform.position.x;

        if (!PositionFrozen) //Si le boss n'essaie pas de s'orienter, il ne cherche pas à se retourner
        {
            // The ±0.1 dead zone keeps the boss from flipping back and forth while the player
            // stands almost level with it.
            if (playerX + playerLocalPositionX <= CharAnimator.transform.position.x - .1f && PositionRight)
            {
                PositionRight = false;
            }
            else if (playerX + playerLocalPositionX > CharAnimator.transform.position.x + .1f && !PositionRight)
            {
                PositionRight = true;
            }
        }
        // Runs even while PositionFrozen, keeping a negative x scale matched to PositionRight
        // being true.
        if (Wrapper.transform.localScale.x < 0 != PositionRight)
        {
            Flip();
        }
    }

}
