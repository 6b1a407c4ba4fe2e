/*
 * Runs the fourth boss, which other behaviours call the yeti, around a rock-launch special move.
 * The move starts from Update when its cooldown is over, and the animator bool "launchRock" marks
 * it. Once the animator calls StartWalkWithRock, Update only walks the boss onto the player's row,
 * then sets "yetiLaunchRockActive" and skips all other logic until then. While the boss is in
 * SpecialMove it is invincible, hits heavily and keeps renewing its cooldown.
 */
using UnityEngine;

public class Boss4StateMachine : EnemyStateMachine
{
    private bool _invincible = false;

    /// <summary>
    /// Cleared only by LaunchRockCDEnd once no other end call is pending.
    /// </summary>
    bool isLaunchRockInCD = false;
    public float _launchRockCD = 5;

    /// <summary>
    /// Set through StartWalkWithRock and cleared when the boss reaches the player's row.
    /// </summary>
    bool walkWithRock = false;

    public bool IsLaunchingRock
    {
        get { return CharAnimator.GetBool("launchRock"); }
        set { CharAnimator.SetBool("launchRock", value); }
    }

    public bool Invincible
    {
        get { return _invincible; }
        set { _invincible = value; }
    }

    public override void Awake()
    {
        base.Awake();
        // A cooldown starts at spawn, so no rock is thrown during the first _launchRockCD seconds.
        AddCDtoLaunchRock();

        walkWithRock = false;
    }

    public override void Start()
    {
        base.Start();
        Life = CharAnimator.GetInteger("bossMaxLife");
    }

    //Game loop
    public override void Update()
    {
        if (IsPaused)
            return;

        if (AttachedPlayer != null && walkWithRock == true)
        {
            // Keeps the current x and moves only to the player's y; on arrival the throw animation
            // starts and velo is zeroed.
            if (GoToPoint(new Vector2(WrapperPosition.x, AttachedPlayer.WrapperPosition.y), 0.8f, 0.8f) == true)
            {
                CharAnimator.SetBool("yetiLaunchRockActive", true);
                walkWithRock = false;
                velo = Vector2.zero;
            }

            return;
        }
        if (IsAttackingToss == false)
            IsAttackingToss = true;

        IsAttackingKnockDown = true;

        if (currentState != Etat.SpecialMove && CheckIfShouldStartLaunchingRock() == true)
        {
            currentState = Etat.SpecialMove;
            IsLaunchingRock = true;
        }

        base.Update();

        if (currentState == Etat.SpecialMove)
        {
            Invincible = true;
            MiseAuSolLourde = 1;

            // Called on every SpecialMove frame, so the cooldown ends _launchRockCD seconds after
            // the last such frame: with the default 5 and a move ending at t 10, rocks are
            // possible again at t 15.
            AddCDtoLaunchRock();
        }
        else
        {
            MiseAuSolLourde = 0;
            Invincible = false;

            if (IsStandingUp == false && PositionFrozen == true)
                PositionFrozen = false;
        }
    }

    protected override void SetNextAttackRandomly()
    {
        base.SetNextAttackRandomly();

        //La teteur du yeti surface ajustée l'air d'rien "Hop hop hop"
        if (DetectionCollider != null)
        {
            DetectionCollider.size = new Vector2(1.5f, DetectionCollider.size.y);
        }
    }

    /// <summary>
    /// Each call schedules another Invoke. LaunchRockCDEnd ends the cooldown only when none is
    /// left pending, so the latest one wins.
    /// </summary>
    public void AddCDtoLaunchRock(float duration = 0)
    {
        isLaunchRockInCD = true;

        if (duration == 0)
            Invoke("LaunchRockCDEnd", _launchRockCD);
        else
            Invoke("LaunchRockCDEnd", duration);
    }
    /// <summary>
    /// Unlike the third boss's dash check, there is no distance limit and the boss's own
    /// IsControllable is not checked.
    /// </summary>
    bool CheckIfShouldStartLaunchingRock()
    {
        if (AttachedPlayer == null)
        {
            return false;
        }

        if (isLaunchRockInCD == true)
        {
            return false;
        }

        if (isFullyVisible() == false)
        {
            return false;
        }

        if (IsPunching == true)
            return false;

        if (IsStandingUp == true)
            return false;

        if (AttachedPlayer.IsControllable == false)
        {
            return false;
        }

        if (GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger) == false)
        {
            return false;
        }

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.NotControllable)
        {
            return false;
        }

        return true;
    }

    void LaunchRockCDEnd()
    {
        if (IsInvoking("LaunchRockCDEnd"))
            return;
        Debug.Log("cd end");
        isLaunchRockInCD = false;
    }

    public void StartWalkWithRock()
    {
        walkWithRock = true;
    }

    private void NextPhase()
    {
        CancelInvoke("NextPhase");
        phase++;
    }
    /// <summary>
    /// Projects the wrapper position to screen pixels and requires its x to lie strictly between 0
    /// and Screen.width minus the wrapper collider width.
    /// </summary>
    private bool isFullyVisible()
    {
        float tmp = Camera.main.WorldToScreenPoint(WrapperPosition).x;
        return tmp > 0f && tmp < Screen.width - WrapperCollider.size.x;
    }
}
