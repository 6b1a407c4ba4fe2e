/*
 * Extends the enemy AI with three cooldown-gated special moves. Each unpaused Update counts the
 * timers down and, unless a special move is running, checks fulgurofoot, then dash kick, then jump
 * slash. Starting a move resets its own timer to the full cooldown and pushes the other two to at
 * least 1.5 s. When a weaponless dash reaches x -3.5 or 4.5, the moves end, the next weapon
 * (capped at 3) is picked up, and all timers reset. Fulgurofoot and DashState are animator
 * parameters shared with the state behaviours, and Invincible is recomputed every frame from the
 * active moves.
 */
using Lib;
using UnityEngine;

public class Boss6StateMachine  : EnemyStateMachine
{
    /// <summary>
    /// Remaining cooldowns in seconds; they count down only while positive, so they stop at or just
    /// below zero.
    /// </summary>
    [HideInInspector]
    public float fulguroFootTimer = 0;
    public float fulguroFootCD = 6;
    [HideInInspector]
    public float dashKickTimer = 0;
    public float dashKickCD = 7;
    [HideInInspector]
    public float jumpSlashTimer = 0;
    public float jumpSlashCD = 6;
    bool _invincible = false;
    /// <summary>
    /// Rises by one at each edge pickup; starting from 1, the pickups give weapons 2, 3 and then 3
    /// again through the Min cap.
    /// </summary>
    int actualWeapon = 1;

    public bool Invincible { get => _invincible; set => _invincible = value; }
    /// <summary>
    /// Reads and writes the animator parameter directly, so changes made by state behaviours are
    /// seen here.
    /// </summary>
    public bool Fulgurofoot { get => CharAnimator.GetBool("fulgurofoot"); set => CharAnimator.SetBool("fulgurofoot", value); }
    public int DashState { get => CharAnimator.GetInteger("dashState"); set => CharAnimator.SetInteger("dashState", value); }

    public override void Start()
    {
        actualWeapon = 1;

        base.Start();
        // Full timers mean the first special move cannot start before the shortest cooldown has
        // elapsed, for example 6 s for fulgurofoot.
        resetAllTimers();

        // Life is 250 with two active players and 200 otherwise, so Constitution is 75 or 60.
        Life = Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2 ? 250 : 200;
        CharAnimator.SetInteger("bossMaxLife", Life);
        Constitution = Mathf.RoundToInt(Life * 0.3f);
        canBeDamagedByFury = false;
    }

    public override void UpdatePositionRight()
    {
        if (AttachedPlayer == null)
        {
            return;
        }
        var wrapperXPos = AttachedPlayer.Wrapper.transform.position.x;
        if (!PositionFrozen)
        {
            // A tie in x counts as the player being on the left.
            if (wrapperXPos + playerLocalPositionX <= CharAnimator.transform.position.x && PositionRight)
            {
                PositionRight = false;
            }
            else if (wrapperXPos + playerLocalPositionX > CharAnimator.transform.position.x && !PositionRight)
            {
                PositionRight = true;
            }
        }

        // Runs even when frozen, so the sprite's scale always follows PositionRight.
        if (Wrapper.transform.localScale.x > 0 != PositionRight)
        {
            Flip();
        }
    }

    protected override void SetNextAttackRandomly()
    {
        base.SetNextAttackRandomly();

        // Detection width depends on the weapon; no weapon, or any value other than 1 to 3, leaves
        // the width at 0.
        float columnWidth = 0;
        switch (WeaponCarried)
        {
            case 1:
                columnWidth = 1.14f;
                break;
            case 2:
                columnWidth = 1.5f;
                break;
            case 3:
                columnWidth = 2.4f;
                break;
        }

        DetectionCollider.size = new Vector2(columnWidth, DetectionCollider.size.y);
    }

    public override void Update()
    {

        base.Update();
        if (IsPaused)
        {
            return;
        }
        if (fulguroFootTimer > 0)
        {
            fulguroFootTimer -= Time.deltaTime;
        }

        if (dashKickTimer > 0)
        {
            dashKickTimer -= Time.deltaTime;
        }

        if (jumpSlashTimer > 0)
        {
            jumpSlashTimer -= Time.deltaTime;
        }

        // Only one move can start per frame, with priority fulgurofoot, then dash kick, then jump
        // slash.
        if (currentState != Etat.SpecialMove)
        {
            if (CheckIfShouldStartFulgurofoot())
            {
                currentState = Etat.SpecialMove;
                Fulgurofoot = true;
                fulguroFootTimer = fulguroFootCD;
                // For example, if the jump-slash timer is at 0.4 when fulgurofoot starts, it
                // becomes 1.5; a timer at 3 stays 3.
                jumpSlashTimer = Mathf.Max(jumpSlashTimer, 1.5f);
                dashKickTimer = Mathf.Max(dashKickTimer, 1.5f);
            } else if (CheckIfShouldStartDashKick())
            {
                currentState = Etat.SpecialMove;
                // The dash direction follows the current facing here, in the same encoding
                // Boss6Run reads.
                DashState = PositionRight ? 1 : 2;
                dashKickTimer = dashKickCD;
                jumpSlashTimer = Mathf.Max(jumpSlashTimer, 1.5f);
                fulguroFootTimer = Mathf.Max(fulguroFootTimer, 1.5f);
            } else if (CheckIfShouldStartJumpSlash())
            {
                currentState = Etat.SpecialMove;
                JumpPhase = 1;
                jumpSlashTimer = jumpSlashCD;
                dashKickTimer = Mathf.Max(dashKickTimer, 1.5f);
                fulguroFootTimer = Mathf.Max(fulguroFootTimer, 1.5f);
            }
        }

        if (DashState != 0 && WeaponCarried == 0)
        {
            if (WrapperPosition.x <= -3.5f || WrapperPosition.x >= 4.5f)
            {
                DashState = 0;
                JumpPhase = 0;
                Fulgurofoot = false;
                // actualWeapon is incremented before the Min, so the pickup gives the next weapon.
                WeaponCarried = Mathf.Min(3, actualWeapon += 1);
                CharAnimator.Play("pickup_weapon");
                currentState = Etat.Busy;
                PositionFrozen = false;
                resetAllTimers();
            }
        }

        // Invincible while any jump phase, fulgurofoot, dash or punch is active.
        Invincible = (JumpPhase != 0 || Fulgurofoot || DashState != 0 || IsPunching);
    }

    public void resetAllTimers()
    {
        jumpSlashTimer = jumpSlashCD;
        dashKickTimer = dashKickCD;
        fulguroFootTimer = fulguroFootCD;
    }

    public override void freezeCharOutOfScreen()
    {
        // The base out-of-screen freeze is skipped whenever a dash is running.
        if (DashState == 0)
        {
            base.freezeCharOutOfScreen();
        }
    }

    /// <summary>
    /// The three checks share the same conditions and differ only in their timer and minimum gap:
    /// 0.5 for fulgurofoot, 1.8 for dash kick, 1.3 for jump slash. At a gap of 1.5 with every timer
    /// ready, fulgurofoot wins by priority.
    /// </summary>
    private bool CheckIfShouldStartFulgurofoot()
    {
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

        if (fulguroFootTimer > 0)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif)
        {
            return false;
        }

        // Requires the player's ground trigger to touch the boss's.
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

    private bool CheckIfShouldStartDashKick()
    {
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

        if (dashKickTimer > 0)
        {
            return false;
        }

        if (!AttachedPlayer.IsControllable)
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

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1.8f)
        {
            return false;
        }

        return true;
    }

    private bool CheckIfShouldStartJumpSlash()
    {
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

        if (jumpSlashTimer > 0)
        {
            return false;
        }

        if (!AttachedPlayer.IsControllable)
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

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1.3f)
        {
            return false;
        }

        return true;
    }
}
