/*
 * Runs the third boss's special moves on top of the base enemy logic. Each unpaused Update first
 * tries to start an anti-air uppercut, then a dash ("glissade"), and while either runs in the
 * SpecialMove state it drives that move instead of the usual attack flags. Dash progress lives in
 * the animator bool "glissade" and the uppercut in "uppercut", so animator behaviours and this
 * class share that state. The dash cooldown is the isGlissadeInCD flag, which is cleared by a
 * delayed GlissadeCDEnd call. Invincible is recomputed every frame and read by Boss3TriggerHandler
 * to ignore hits.
 */
using UnityEngine;

public class Boss3StateMachine : EnemyStateMachine
{
    //paramètres de dash
    [HideInInspector]
    public bool isGlissadeInCD;
    [HideInInspector]
    public bool isLanceFlammeCD;

    public float _glissadePreparationTime = 0.04f;
    /// <summary>
    /// Seconds before GlissadeCDEnd runs after a dash, and the delay AddCDtoGlissade uses when
    /// passed 0.
    /// </summary>
    public float _glissadeCD = 4f;
    /// <summary>
    /// Multiplies VitessePos in the dash movement phase, so the dash moves nine times faster than
    /// the base speed by default.
    /// </summary>
    public float _glissadeSpeedMultiplier = 9f;

    public float _lanceFlammePreparationTime = 0.3f;
    public float _lanceFlammeCD = 2.5f;
    
    /// <summary>
    /// The player must be at least this high (Hauteur) before the uppercut can start.
    /// </summary>
    public float _hauteurMinToPerformUppercut = 0.3f;
    public int _uppercutDamages = 15;

    /// <summary>
    /// Overwritten on every unpaused Update from IsPunching or IsPerformingUppercut, so a value set
    /// through the property lasts only until the next frame.
    /// </summary>
    private bool _invincible = false;

    /// <summary>
    /// Captured in Awake and restored when a dash is stopped by an obstacle.
    /// </summary>
    private Vector2 defaultGroundTriggerSize;

    private Boss3Flame flame;
    /// <summary>
    /// Chooses which routine runs while currentState is SpecialMove: UpdateAntiAir when true,
    /// UpdateSpecialMove otherwise.
    /// </summary>
    private bool specialMoveIsAntiAir;

    /// <summary>
    /// Backed by an animator parameter rather than a field, so animator states can end or start the
    /// dash by changing the same bool.
    /// </summary>
    public bool IsPerformingGlissade
    {
        get { return CharAnimator.GetBool("glissade"); }
        set { CharAnimator.SetBool("glissade", value); }
    }

    public bool IsPerformingUppercut
    {
        get { return CharAnimator.GetBool("uppercut"); }
        set { CharAnimator.SetBool("uppercut", value); }
    }

    public bool Invincible
    {
        get { return _invincible; }
        set { _invincible = value; }
    }

    public override void Awake()
    {
        base.Awake();

        specialMoveIsAntiAir = false;
        flame = GetComponentInChildren<Boss3Flame>();
        // Stores the trigger size before any move can change it.
        defaultGroundTriggerSize = GroundTrigger.size;
    }

    public override void Start()
    {
        base.Start();
        // Starting life comes from the animator's integer "bossMaxLife" and replaces whatever
        // base.Start assigned.
        Life = CharAnimator.GetInteger("bossMaxLife");

    }

    //Game loop
    public override void Update()
    {
        if (IsPaused)
            return;

        IsAttackingKnockDown = true;

        // While the boss has lost control, the child flame is switched off on every frame.
        if(IsControllable == false && flame != null)
        {
            flame.flameOn = false;
            flame.GetComponent<Animator>().Play("boss3flameOff");
        }

        //priorité 1 = antiair
        if (currentState != Etat.SpecialMove && CheckIfShouldStartAntiAir() == true)
        {
            currentState = Etat.SpecialMove;
            specialMoveIsAntiAir = true;
        }
        else if (currentState != Etat.SpecialMove && CheckIfShouldStartGlissade() == true)
        {
            currentState = Etat.SpecialMove;
            specialMoveIsAntiAir = false;
            IsPerformingGlissade = true;
        }

        if (currentState == Etat.SpecialMove)
        {
            if(specialMoveIsAntiAir == true)
                UpdateAntiAir();
            else
                UpdateSpecialMove();

            // During a special move the boss's attacks count as tosses and heavy knockdowns; both
            // are turned back off once the state changes.
            if (IsAttackingToss == false)
                IsAttackingToss = true;

            MiseAuSolLourde = 1;
        }
        else
        {
            if (IsAttackingToss == true)
                IsAttackingToss = false;

            MiseAuSolLourde = 0;

            // Outside special moves the position is unfrozen, except while standing up, which
            // keeps its own freeze.
            if(IsStandingUp == false && PositionFrozen == true)
               PositionFrozen = false;
        }

        Invincible = (IsPunching || IsPerformingUppercut);

        //du spacitoum en plus 
        if (currentState == Etat.Attack)
        {
            // Any frame in Attack starts the default dash cooldown; AddCDtoGlissade does nothing
            // when a cooldown is already pending, so repeated calls do not push it back.
            AddCDtoGlissade(0);
        }

        // While the dash bool is set, base.Update is skipped entirely and the state is forced back
        // to SpecialMove, even if something else changed it.
        if (IsPerformingGlissade == true)
        {
            if (currentState != Etat.SpecialMove)
                currentState = Etat.SpecialMove;

            GameObject[] obstacles = GameObject.FindGameObjectsWithTag("obstacle");

            foreach (GameObject go in obstacles)
            {
                // A dash that runs its kick trigger into any object tagged "obstacle" stops at
                // once: the boss plays standUp, gets its ground trigger back, loses the kick
                // trigger and freeze, starts the cooldown and walks forward again.
                if (KickTrigger.IsTouching(go.GetComponent<Collider2D>()))
                {
                    Debug.Log("end glissade rasta state machine");
                    CharAnimator.Play("standUp");
                    GroundTrigger.size = defaultGroundTriggerSize;
                    KickTrigger.enabled = false;
                    IsAttackingKnockDown = false;
                    AttackTurnPlayer = false;
                    PositionFrozen = false;
                    IsPerformingGlissade = false;

                    AddCDtoGlissade(0);
                    currentState = Etat.MoveForward;
                }
            }
        }
        else
        {
            base.Update();

            // The boss never remains in TurnAroundPlayer after an Update, because that state is
            // swapped for MoveForward right after the base logic chooses it.
            if (currentState == Etat.TurnAroundPlayer)
                currentState = Etat.MoveForward;

        }

        if (IsControllable == false)
        {
            // Losing control gives a short 0.3 s dash cooldown, unless a longer one is already
            // pending.
            AddCDtoGlissade(0.3f);
        }
    }

    protected override void SetNextAttackRandomly()
    {
        base.SetNextAttackRandomly();

        if (DetectionCollider != null)
        {
            // After the base class picks an attack, the detection trigger width is reset to 1.5
            // while its height is kept.
            DetectionCollider.size = new Vector2(1.5f, DetectionCollider.size.y);
        }
    }

    /// <summary>
    /// Does nothing when a cooldown is already running; otherwise a cd of 0 means _glissadeCD. For
    /// example, AddCDtoGlissade(0.3f) with no cooldown ends it after 0.3 s, and a later
    /// AddCDtoGlissade(0) inside that window is ignored.
    /// </summary>
    public void AddCDtoGlissade(float cd = 0)
    {
        if (isGlissadeInCD == false)
        {
            if(cd == 0f)
                cd = _glissadeCD;

            isGlissadeInCD = true;
            Invoke("GlissadeCDEnd", cd);
        }
    }

    /// <summary>
    /// Every check must pass: the boss and the player are both controllable, the boss is fully on
    /// screen and in a movement or NotControllable state, both share a ground lane, and the path to
    /// the player is clear. The horizontal gap must be between 1 and 2.5: a player 2 units away
    /// qualifies, 0.5 is too close and 3 is too far.
    /// </summary>
    private bool CheckIfShouldStartGlissade()
    {
        if (AttachedPlayer == null)
            return false;

        if (isGlissadeInCD == true)
            return false;

        if (isFullyVisible() == false)
            return false;

        if (IsPunching == true)
            return false;

        if (IsStandingUp == true)
            return false;

        if (IsControllable == false)
            return false;

        if (AttachedPlayer.IsControllable == false)
            return false;

        if (GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger) == false)
            return false;

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > 2.5f)
            return false;

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1f)
            return false;

        if(currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.NotControllable)
            return false;

        //si il a un obstacle entre lui et le joueur, ou un autre ennemi, il se met pas a courir
        if (hitObstacleMovingTo(AttachedPlayer.WrapperPosition2D) == true)
            return false;

        return true;
    }

    /// <summary>
    /// Fires only against an airborne player (JumpPhase not 0) at least
    /// _hauteurMinToPerformUppercut high, within 1 unit horizontally, in the same ground lane, and
    /// not yet touching the detection trigger.
    /// </summary>
    private bool CheckIfShouldStartAntiAir()
    {
        if (AttachedPlayer == null)
            return false;

        if (AttachedPlayer.JumpPhase == 0)
            return false;

        if (IsPunching == true)
            return false;

        if (IsStandingUp == true)
            return false;

        if (IsControllable == false)
            return false;

        if (AttachedPlayer.IsControllable == false)
            return false;

        if (AttachedPlayer.Hauteur < _hauteurMinToPerformUppercut)
            return false;

        if (GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger) == false)
            return false;

        if (Mathf.Abs(WrapperPosition.x - AttachedPlayer.WrapperPosition.x) > 1f)
            return false;

        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.NotControllable)
            return false;

        if (DetectionCollider.IsTouching(AttachedPlayer.WrapperCollider) == true)
            return false;

        return true;
    }

    /// <summary>
    /// Sets the uppercut bool once, on the first frame of the move, by moving phase from 0 to 1;
    /// later frames do nothing here.
    /// </summary>
    public void UpdateAntiAir()
    {
        if (phase == 0)
        {
            phase = 1;
            IsPerformingUppercut = true;
        }
    }

    //GLISSADE
    public void UpdateSpecialMove()
    {
        if (IsPerformingGlissade == false)
            return;

        // Losing the target ends the dash the same way reaching the goal does: cooldown, Wait
        // state, recovery animation and phase 0.
        if (AttachedPlayer == null)
        {
            IsPerformingGlissade = false;
            isGlissadeInCD = true;
            Invoke("GlissadeCDEnd", _glissadeCD);
            currentState = Etat.Wait;
            CharAnimator.Play("Glissade_3recover");
            phase = 0;
            return;
        }


        switch (phase)
        {
            //PHASE 0 = préparation
            case 0:

                // Phase 0 jumps straight to 2. The goal is 2 units toward the player on the same
                // row: a boss at x 5 with the player at x 4 targets x 3, and a player at exactly
                // the boss's x counts as on the right, giving x 7.
                phase = 2;
                float tmpx = 0f;
                if (AttachedPlayer.WrapperPosition.x - WrapperPosition.x >= 0f)
                    tmpx = WrapperPosition.x + 2f;
                else
                    tmpx = WrapperPosition.x - 2f;

                targetPosition = new Vector2(tmpx, WrapperPosition.y);

                //Before attacking, the enemy should stop moving around
                IsWalking = false;

                IsPerformingGlissade = true;

                //enemy controls
                PositionFrozen = true;

                break;

            case 2:


                // Move toward the dash target at the boosted speed; isdone reports arrival.
                bool isdone = GoToPoint(targetPosition, VitessePos * _glissadeSpeedMultiplier, 1);

                // The dash also ends when the boss leaves the screen. The cooldown is set here
                // directly rather than through AddCDtoGlissade, so it is scheduled even when
                // another GlissadeCDEnd is pending.
                if (IsOutOfScreen() == true || isdone == true)
                {
                    IsPerformingGlissade = false;

                    isGlissadeInCD = true;
                    Invoke("GlissadeCDEnd", _glissadeCD);

                    currentState = Etat.Wait;
                    CharAnimator.Play("Glissade_3recover");

                    //reset at 0 avec le relève
                    phase = 0;
                }

                break;
        }
    }

    private void NextPhase()
    {
        CancelInvoke("NextPhase");
        phase++;
    }

    /// <summary>
    /// Cancels every other pending call, so the earliest scheduled end wins: with calls pending at
    /// 0.3 s and 4 s, the cooldown ends at 0.3 s and the 4 s call is dropped.
    /// </summary>
    private void GlissadeCDEnd()
    {
        CancelInvoke("GlissadeCDEnd");
        isGlissadeInCD = false;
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
