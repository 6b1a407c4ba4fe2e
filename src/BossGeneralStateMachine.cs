/*
 * Boss AI built on EnemyStateMachine. Every unpaused frame, Update ticks four move cooldowns and
 * switches to fury once life falls to half. Otherwise it tries the special moves in a fixed order:
 * anti-air, glissade, dodge, punch loop, charged kick, each gated by its CheckIfShouldStart
 * method. Move flags are properties over animator parameters, shared with the boss's animator
 * state behaviours. The base enemy logic runs only outside special moves and fury.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossGeneralStateMachine : EnemyStateMachine {
    /// <summary>
    /// Cooldowns in seconds; each timer counts down in Update while above zero, and its move can
    /// start only once it is at or below zero.
    /// </summary>
    public float glissadeCD = 8f;
    public float _glissadeSpeedMultiplier = 9f;
    [HideInInspector]
    public float glissadeTimer;

    public float punchLoopCD = 5f;
    [HideInInspector]
    public float punchLoopTimer;

    public float chargedKickCD = 10f;
    [HideInInspector]
    public float chargedKickTimer;

    public float dodgeCD = 10f;
    [HideInInspector]
    public float dodgeTimer;

    /// <summary>
    /// Starting life from Start, used as the base of the half-life fury threshold.
    /// </summary>
    private int defaultLife;
    private bool _invincible;

    /// <summary>
    /// A jumping player must be at least this high for the anti-air to start.
    /// </summary>
    public float _hauteurMinToPerformAntiAir = 0.3f;
    public int _antiAirDamages = 15;

    public bool Invincible {
        get { return _invincible; }
        set { _invincible = value; }
    }
    /// <summary>
    /// These properties hold no state of their own. Each reads or writes an animator parameter, so
    /// animator transitions and state behaviours see the same value as this class.
    /// </summary>
    public bool IsFuryOn {
        get { return CharAnimator.GetBool("furyOn"); }
        set { CharAnimator.SetBool("furyOn", value); }
    }
    public bool Fury {
        get { return CharAnimator.GetBool("fury"); }
        set { CharAnimator.SetBool("fury", value); }
    }
    public bool Glissade {
        get { return CharAnimator.GetBool("glissade"); }
        set { CharAnimator.SetBool("glissade", value); }
    }
    public bool ChargedKick {
        get { return CharAnimator.GetBool("chargedKick"); }
        set { CharAnimator.SetBool("chargedKick", value); }
    }
    public bool Dodge {
        get { return CharAnimator.GetBool("dodge"); }
        set { CharAnimator.SetBool("dodge", value); }
    }
    public bool AntiAir {
        get { return CharAnimator.GetBool("antiAir"); }
        set { CharAnimator.SetBool("antiAir", value); }
    }

    public bool FirstPunch {
        get { return CharAnimator.GetBool("firstPunch"); }
        set { CharAnimator.SetBool("firstPunch", value); }
    }

    /// <summary>
    /// Punches left in the current chain; while above zero, Invincible stays set.
    /// </summary>
    public int PunchLoop {
        get { return CharAnimator.GetInteger("punchLoop"); }
        set {
            CharAnimator.SetInteger("punchLoop", value);
        }
    }

    public override void Start() {
        base.Start();
        // Two active players give 300 life, otherwise 200. Constitution is a third of that plus
        // one: 101, or 68 because 200 / 3 = 66.67 rounds to 67.
        Life = Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2 ? 300 : 200;
        CharAnimator.SetInteger("bossMaxLife", Life);
        defaultLife = Life;
        Constitution = Mathf.RoundToInt(Life / 3f) + 1;
        PunchLoop = 0;
    }

    /// <summary>
    /// Puts every cooldown back to full, so no timed move can start until each has counted down
    /// again.
    /// </summary>
    public void resetAllTimers() {
        glissadeTimer = glissadeCD;
        punchLoopTimer = punchLoopCD;
        chargedKickTimer = chargedKickCD;
        dodgeTimer = dodgeCD;
    }

    /// <summary>
    /// Waits one frame, then returns the boss to MoveForward only if it is still idle while in
    /// SpecialMove.
    /// </summary>
    IEnumerator deblockGeneral() {
        yield return null;
        if (IsIdle && (currentState == Etat.SpecialMove)) {
            currentState = Etat.MoveForward;
        }
    }

    // Update is called once per frame
    override public void Update() {
        if (IsPaused) {
            return;
        }
        // Turned back on every frame; the punch active state clears it while playing, and starting
        // a dodge or punch loop clears it below.
        if (!IsAttackingKnockDown) { IsAttackingKnockDown = true; }
        if (currentState == Etat.Shift) {
            currentState = Etat.MoveForward;
        }
        if (glissadeTimer > 0) {
            glissadeTimer -= Time.deltaTime;
        }
        if (punchLoopTimer > 0) {
            punchLoopTimer -= Time.deltaTime;
        }
        if (chargedKickTimer > 0) {
            chargedKickTimer -= Time.deltaTime;
        }
        if (dodgeTimer > 0) {
            dodgeTimer -= Time.deltaTime;
        }

        if (IsIdle && (currentState == Etat.SpecialMove)) {
            StartCoroutine(deblockGeneral()); //WEIRD CASES OU ON ATTAQUE QUE QUAND PREV EN ETAT SPECIAL
        }


        // Fury triggers at half the starting life, rounded: 100 of 200 or 150 of 300. It is raised
        // only while the furyOn parameter is still off.
        if (!IsFuryOn && (Life <= Mathf.RoundToInt(defaultLife * 0.5f))) {
            Fury = true;
        }
        // While Fury is set the boss stays Busy, and no move check or base update runs.
        if (Fury) {
            currentState = Etat.Busy;
        } else if (currentState != Etat.SpecialMove) {
            // The order sets priority: at most one move starts per frame, and a later check runs
            // only when all earlier ones fail.
            if (CheckIfShouldStartAntiAir()) {
                currentState = Etat.SpecialMove;
                IsIdle = false;
                AntiAir = true;
                // Other moves get at least 1.5 seconds of cooldown. Anti-air has no timer of its
                // own, so it can repeat as soon as its conditions hold.
                glissadeTimer = Mathf.Max(glissadeTimer, 1.5f);
                punchLoopTimer = Mathf.Max(punchLoopTimer, 1.5f);
                chargedKickTimer = Mathf.Max(chargedKickTimer, 1.5f);
                dodgeTimer = Mathf.Max(dodgeTimer, 1.5f);
                IsAttackingKnockDown = true;
            }
            else if (CheckIfShouldStartGlissade()) {
                currentState = Etat.SpecialMove;
                Glissade = true;
                IsIdle = false;
                // The move just started gets its full cooldown, and the others are pushed to at
                // least 1.5 seconds.
                glissadeTimer = glissadeCD;
                punchLoopTimer = Mathf.Max(punchLoopTimer, 1.5f);
                chargedKickTimer = Mathf.Max(chargedKickTimer, 1.5f);
                dodgeTimer = Mathf.Max(dodgeTimer, 1.5f);
                IsAttackingKnockDown = true;
            }
            else if (CheckIfShouldStartDodge()) {
                currentState = Etat.SpecialMove;
                Dodge = true;
                IsIdle = false;
                glissadeTimer = Mathf.Max(glissadeTimer, 1.5f);
                punchLoopTimer = Mathf.Max(punchLoopTimer, 1.5f);
                chargedKickTimer = Mathf.Max(chargedKickTimer, 1.5f);
                dodgeTimer = dodgeCD;
                // Dodge, like the punch loop, starts with IsAttackingKnockDown off, while the
                // other moves turn it on.
                IsAttackingKnockDown = false;
            }
            else if (CheckIfShouldStartPunchLoop()) {
                currentState = Etat.SpecialMove;
                // Chain length is 7 punches with fury and 5 otherwise; the recover state counts it
                // down.
                PunchLoop = IsFuryOn ? 7 : 5;
                punchLoopTimer = punchLoopCD;
                IsPunching = true;
                IsIdle = false;
                glissadeTimer = Mathf.Max(glissadeTimer, 1.5f);
                chargedKickTimer = Mathf.Max(chargedKickTimer, 1.5f);
                dodgeTimer = Mathf.Max(dodgeTimer, 1.5f);
                IsAttackingKnockDown = false;
            }
            else if (CheckIfShouldStartChargedKick()) {
                currentState = Etat.SpecialMove;
                ChargedKick = true;
                IsIdle = false;
                glissadeTimer = Mathf.Max(glissadeTimer, 1.5f);
                punchLoopTimer = Mathf.Max(punchLoopTimer, 1.5f);
                chargedKickTimer = chargedKickCD;
                dodgeTimer = Mathf.Max(dodgeTimer, 1.5f);
                // Set for the charged kick and reset to 0 on the following SpecialMove frames.
                MiseAuSolLourde = 1;
                IsAttackingKnockDown = true;
            }
        } else {
            MiseAuSolLourde = 0; //Reset
            if (Glissade) {
                UpdateGlissade();
            }
        }
        if (Glissade) {
            // Checked on every glissade frame against all objects tagged obstacle. A KickTrigger
            // hit ends the glissade like a normal finish, but plays standUp instead of
            // glissade_3recover.
            GameObject[] allObstacles = GameObject.FindGameObjectsWithTag("obstacle");
            foreach (var obstacle in allObstacles) {
                if (KickTrigger.IsTouching(obstacle.GetComponent<Collider2D>())) {
                    Glissade = false;
                    glissadeTimer = glissadeCD;
                    currentState = Etat.Wait;
                    CharAnimator.Play("standUp");
                    PositionFrozen = false;
                    phase = 0;
                }
            }
        }
        // Recomputed every frame: set during fury, any special move flag, or while punches remain
        // in a chain.
        Invincible = (Fury || AntiAir || Dodge || ChargedKick || PunchLoop > 0);

        if (currentState != Etat.SpecialMove && !Fury) {
            base.Update();
        }
        
    }

    /// <summary>
    /// Runs the glissade in two steps driven by phase. Phase 0 picks a target 2 units along x
    /// toward the player at the boss's own y and freezes position. Phase 1 moves there at
    /// VitessePos times _glissadeSpeedMultiplier, ending on arrival or off screen. Given the 1 to
    /// 2.5 unit gap required to start, the boss ends between 1 unit past the player and 0.5 short.
    /// </summary>
    public void UpdateGlissade() {
      VitesseY = 0;
      if (AttachedPlayer == null) {
          Glissade = false;
          glissadeTimer = glissadeCD;
          currentState = Etat.Wait;
          CharAnimator.Play("glissade_3recover");
          PositionFrozen = false;
          phase = 0;
          return;
      }
      if (phase == 0) {
          phase = 1;
          float posX = 0;
          if (AttachedPlayer.WrapperPosition.x - WrapperPosition.x >= 0) {
              posX = WrapperPosition.x + 2;
          } else {
              posX = WrapperPosition.x - 2;
          }
          targetPosition = new Vector2(posX, WrapperPosition.y);
          IsWalking = false;
          Glissade = true;
          PositionFrozen = true;
      }
      else if (phase == 1) {
          VitesseX = 0;
          VitesseY = 0;
          bool glissadeFinie = GoToPoint(targetPosition, VitessePos * _glissadeSpeedMultiplier);
          if (glissadeFinie || IsOutOfScreen()) {
              Glissade = false;
              glissadeTimer = glissadeCD;
              currentState = Etat.Wait;
              CharAnimator.Play("glissade_3recover");
              PositionFrozen = false;
              phase = 0;
          }
      }
    }

    /// <summary>
    /// After the base picks an attack, widens DetectionCollider to the reach of child 0's box and
    /// derives Portee from it. Example: child offset.x 0.5 and width 1 give a width of 3; with the
    /// boss's own box 1 wide, Portee.x = (3 - 1) / 2 = 1. Both boxes must exist.
    /// </summary>
    override protected void SetNextAttackRandomly() {
        base.SetNextAttackRandomly();
        if (DetectionCollider == null) {
            return;
        }
        BoxCollider2D hitBoxColliderEnfant = transform.GetChild(0).GetComponent<BoxCollider2D>();
        DetectionCollider.size = new Vector2(Mathf.Abs(hitBoxColliderEnfant.offset.x) * 2 + hitBoxColliderEnfant.size.x * 2, DetectionCollider.size.y);
        Portee = new Vector2() {
            x = ((DetectionCollider.size.x - gameObject.GetComponent<BoxCollider2D>().size.x) / 2),
            y = hitBoxColliderEnfant.size.y
        };
    }

    /// <summary>
    /// Requires an expired cooldown and the boss fully on screen, with GroundTrigger contact
    /// between boss and player. The horizontal gap must be 1 to 2.5 units and the state
    /// MoveForward, MoveBack or PosInactif. Both must be controllable, with no obstacle toward the
    /// player.
    /// </summary>
    public bool CheckIfShouldStartGlissade() {
        if (AttachedPlayer == null) { return false; }
        if (Fury || Glissade || ChargedKick || IsPunching || Dodge || AntiAir) { return false; }
        if (glissadeTimer > 0f) { return false; }
        if (!isFullyVisible()) { return false; }
        if (IsPunching) { return false; }
        if (IsStandingUp) { return false; }
        if (!AttachedPlayer.IsControllable) { return false; }
        if (!IsControllable) { return false; }
        if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) { return false; }
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > 2.5f) { return false; }
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1f) { return false; }
        if (((currentState != Etat.MoveForward) && (currentState != Etat.MoveBack) && (currentState != Etat.PosInactif))) { return false; }
        if (hitObstacleMovingTo(AttachedPlayer.WrapperPosition2D)) { return false; }
        return true;
    }

    /// <summary>
    /// Starts against a mid-jump player at least _hauteurMinToPerformAntiAir high, within 1 unit
    /// horizontally and not touching DetectionCollider.
    /// </summary>
    public bool CheckIfShouldStartAntiAir() {
        if (AttachedPlayer == null) { return false; }
        if (Fury || Glissade || ChargedKick || IsPunching || Dodge || AntiAir) { return false; }
        if (AttachedPlayer.JumpPhase == 0) { return false; }
        if (IsPunching) { return false; }
        if (IsStandingUp) { return false; }
        if (!AttachedPlayer.IsControllable) { return false; }
        if (!IsControllable) { return false; }
        if (AttachedPlayer.Hauteur < _hauteurMinToPerformAntiAir) { return false; }
        if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) { return false; }
        if (Mathf.Abs(WrapperPosition.x - AttachedPlayer.WrapperPosition.x) > 1f) { return false; }
        if (((currentState != Etat.MoveForward) && (currentState != Etat.MoveBack) && (currentState != Etat.PosInactif))) { return false; }
        if (DetectionCollider.IsTouching(AttachedPlayer.WrapperCollider)) { return false; }
        return true;
    }


    /// <summary>
    /// Unlike the other checks, this one requires the boss to be walking or idle instead of
    /// checking a state list, and leaves IsPunching out; the reach is Portee.x.
    /// </summary>
    public bool CheckIfShouldStartPunchLoop() {
        if (AttachedPlayer == null) { return false; }
        if (Fury || Glissade || ChargedKick || Dodge || AntiAir) { return false; }
        if (!IsWalking && !IsIdle) { return false; }
        if (currentState == Etat.SpecialMove) { return false; }
        if (IsStandingUp) { return false; }
        if (!IsControllable) { return false; }
        if (punchLoopTimer > 0f) { return false; }
        if (!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger)) { return false; }
        if (!AttachedPlayer.IsControllable) { return false; }
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > Portee.x) { return false; }
        Debug.Log("PunchLoop");
        return true;
    }

    /// <summary>
    /// Needs an expired cooldown, a movement state, shared ground, both controllable and a
    /// horizontal gap within Portee.x.
    /// </summary>
    public bool CheckIfShouldStartChargedKick() {

        if (AttachedPlayer == null) { return false; }
        if (Fury || Glissade || ChargedKick || IsPunching || Dodge || AntiAir) { return false; }

        if (IsStandingUp) { return false; }
        if (!IsControllable) { return false; }
        if (chargedKickTimer > 0f) { return false; }
        if (((currentState != Etat.MoveForward) && (currentState != Etat.MoveBack) && (currentState != Etat.PosInactif))) { return false; }
        if (!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger)) { return false; }

        if (!AttachedPlayer.IsControllable) { return false; }

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > Portee.x) { return false; }
        return true;
    }

    public bool CheckIfShouldStartDodge() {

        if (AttachedPlayer == null) { return false; }

        if (Fury || Glissade || ChargedKick || IsPunching || Dodge || AntiAir) { return false; }

        if (IsStandingUp) { return false; }
        if (!IsControllable) { return false; }
        if (dodgeTimer > 0f) { return false; }
        if (((currentState != Etat.MoveForward) && (currentState != Etat.MoveBack) && (currentState != Etat.PosInactif))) { return false; }
        if (!AttachedPlayer.GroundTrigger.IsTouching(GroundTrigger)) { return false; }

        if (!AttachedPlayer.IsControllable) { return false; }

        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > Portee.x) { return false; }
        return true;
    }

    /// <summary>
    /// True when the wrapper's screen x lies above 0 and below the screen width minus the wrapper
    /// collider's width.
    /// </summary>
    private bool isFullyVisible() {
        float posScreen = Camera.main.WorldToScreenPoint(WrapperPosition).x;
        return posScreen > 0 && posScreen < Screen.width - WrapperCollider.size.x;
    }
}
