/*
 * Brigand enemy AI layered on EnemyStateMachine. Two cooldowns, randomized at start, count down to
 * zero on each unpaused frame. Each frame a coin flip decides whether the dive kick or the
 * projectile throw is tried first. Starting either move sets currentState to SpecialMove, which
 * blocks another start while it holds. The moves themselves run in animator states through the
 * diveKick and throw parameters, and BrigandDiveKick restarts diveKickCD on landing.
 */
using UnityEngine;

public class BrigandStateMachine : EnemyStateMachine
{
    Projectile projectile;
    [HideInInspector]
    public float diveKickCD;
    [HideInInspector]
    public float projectileCD;
    public bool IsThrowing
    {
        get
        {
            // Stored only in the animator parameter, so the getter reads back what the animator
            // currently holds.
            return CharAnimator.GetBool("throw");
        }

        set
        {         
            CharAnimator.SetBool("throw", value);            
        }
    }
    public bool IsDiveKicking
    {
        get
        {
            return CharAnimator.GetBool("diveKick");
        }

        set
        {
            CharAnimator.SetBool("diveKick", value);
        }
    }

    public override void Start()
    {       
        base.Start();
        // The first cooldowns are random values between 1 and 3 seconds.
        diveKickCD = Random.Range(1f, 3f);
        projectileCD = Random.Range(1f, 3f);
        projectile = GetComponent<Projectile>();
    }

    public override void Update()
    {
        if (IsPaused)
        {
            return;
        }
        base.Update();

        // Both cooldowns stop at zero, which is what the checks' greater-than-zero test waits for.
        if (diveKickCD > 0)
        {
            diveKickCD -= Time.deltaTime;
            if (diveKickCD < 0)
            {
                diveKickCD = 0;
            }
        }

        if (projectileCD > 0)
        {
            projectileCD -= Time.deltaTime;
            if (projectileCD < 0)
            {
                projectileCD = 0;
            }
        }

        // Integer Random.Range excludes the upper bound, so this is 0 or 1 with equal odds. It
        // only sets which special move is tried first.
        switch (Random.Range(0, 2))
        {
            case 0: if (currentState != Etat.SpecialMove && CheckIfShouldStartDiveKick())
                    {
                        currentState = (Etat.SpecialMove);
                        IsDiveKicking = true;
                        // JumpPhase 1 starts the jump that BrigandDiveKick then drives.
                        JumpPhase = 1;
                    }
                    else if (currentState != Etat.SpecialMove && CheckIfShouldThrowProjectile())
                    {
                        currentState = (Etat.SpecialMove);
                        IsThrowing = true;
                    }
                    break;
            case 1: if (currentState != Etat.SpecialMove && CheckIfShouldThrowProjectile())
                    {
                        currentState = (Etat.SpecialMove);
                        IsThrowing = true;
                    }
                    else if (currentState != Etat.SpecialMove && CheckIfShouldStartDiveKick())
                    {
                        currentState = (Etat.SpecialMove);
                        IsDiveKicking = true;
                        JumpPhase = 1;
                    }
                    break;
        }     
    }

    /// <summary>
    /// Same rules as the dive kick check except for the cooldown. The brigand must not be punching
    /// or standing up, must be controllable and attached to a player, and must be in a move, idle
    /// or control state. Its ground trigger must touch the player's, it must be at least 1.5 apart
    /// on x, and it must be fully on screen.
    /// </summary>
    bool CheckIfShouldThrowProjectile()
    {
        if (IsPunching)
        {
            return false;
        }
        if (projectileCD > 0)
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
        if (AttachedPlayer == null)
        {
            return false;
        }
        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif && currentState != Etat.Control)
        {
            return false;
        }
        if (!(GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)))
        {
            return false;
        }
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1.5f)
        {
            return false;
        }
        if (!isFullyVisible())
        {
            return false;
        }

        return true;
    }
    bool CheckIfShouldStartDiveKick()
    {
        if (IsPunching)
        {
            return false;
        }
        if (diveKickCD > 0)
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
        if (AttachedPlayer == null)
        {
            return false;
        }
        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.PosInactif && currentState != Etat.Control)
        {
            return false;
        }
        if (!(GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)))
        {
            return false;
        }
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1.5f)
        {
            return false;
        }
        if (!isFullyVisible())
        {
            return false;
        }

        return true;
    }

    bool isFullyVisible()
    {
        // The screen x of the wrapper must be above 0 and below the screen width minus the
        // collider width; with a 1920-wide screen and a 0.5 collider, that means below 1919.5.
        float x = Camera.main.WorldToScreenPoint(WrapperPosition).x;
        return x > 0 && x < Screen.width - WrapperCollider.size.x;
    }
}
