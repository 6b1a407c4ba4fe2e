using UnityEngine;

/// <summary>
/// Rasta enemy with a slide special move. Update starts the slide when CheckIfShouldStartGlissade
/// allows it, and UpdateSpecialMove then runs it in two phases: aiming at a point 2 units away,
/// then moving there fast. While the animator's slide flag is set, the base AI is skipped and the
/// kick trigger is checked against obstacles. A cooldown, ended by an Invoke of GlissadeCDEnd,
/// keeps the slide from starting again too soon.
/// </summary>
public class RastaStateMachine : EnemyStateMachine
{

    // Public attributes (can be modified in unity editor)
    public float _glissadePreparationTime = 0.04f;
    /// <summary>
    /// Cooldown length in seconds, passed to Invoke after each slide.
    /// </summary>
    public float _glissadeCD = 4;
    /// <summary>
    /// Multiplies VitessePos during the slide; with 9, the slide moves nine times the normal speed.
    /// </summary>
    public float _glissadeSpeedMultiplier = 9;
    private Vector2 defaultGroundTriggerSize;
    private bool isGlissadeInCD;



    // Getter Setters

    public bool IsPerformingGlissade
    {
        get { return CharAnimator.GetBool("glissade"); }
        set { CharAnimator.SetBool("glissade", value); }
    }

    // METHODS OF MONOBEHAVIOUR

    public override void Start()
    {
        base.Start();
        // Read after base.Start so the obstacle-stop branch can restore the unstretched size.
        defaultGroundTriggerSize = GroundTrigger.size;
        // The first slide cannot happen until 3 seconds after spawning.
        isGlissadeInCD = true;
        Invoke("GlissadeCDEnd", 3);
    }

    public override void Update()
    {
        if (IsPaused) { return; }
        if (currentState != Etat.SpecialMove && CheckIfShouldStartGlissade())
        {
            currentState = EnemyStateMachine.Etat.SpecialMove;
        }
        
        if (currentState == Etat.SpecialMove)
        {
            UpdateSpecialMove();
            if (!IsAttackingToss)
            {
                // The toss flag is written only when it changes, so the animator parameter is not
                // set again on every frame.
                IsAttackingToss = true;
            }
            MiseAuSolLourde = 1;
        }
        else
        {
            //if exiting special move
            if (IsAttackingToss)
            {
                IsAttackingToss = false;
            }
            MiseAuSolLourde = 0;
            // Position is unfrozen on leaving the special move, except while standing up, which
            // keeps its own freeze.
            if (!IsStandingUp && PositionFrozen)
            {
                PositionFrozen = false;
            }
        }

        if (currentState == Etat.Attack)
        {
            // Each frame spent in Attack queues another cooldown, so a slide cannot directly
            // follow an attack.
            AddCDToGlissade();
        }
        
        // Si la glissade est en cours
        if (IsPerformingGlissade)
        {
            if (currentState != Etat.SpecialMove)
            {
                // Forces the state back to SpecialMove while the animation flag is still set, so
                // other state changes cannot interrupt the slide.
                currentState = Etat.SpecialMove;
            }
            // Si le rasta touche un obstacle : arret de la glissade
            foreach (GameObject obstacle in GameObject.FindGameObjectsWithTag("obstacle"))
            {
                if (KickTrigger.IsTouching(obstacle.GetComponent<Collider2D>()))
                {
                    Debug.Log("end glissade rasta state machine");
                    CharAnimator.Play("standUp");
                    GroundTrigger.size = defaultGroundTriggerSize;
                    KickTrigger.enabled = false;
                    IsAttackingKnockDown = false;
                    AttackTurnPlayer = false;
                    PositionFrozen = false;
                    IsPerformingGlissade = false;
                    AddCDToGlissade();
                    currentState = Etat.MoveForward;
                    phase = 0;
                }
            }

        }
        else
        {
            // The base AI runs only when no slide is playing, so its movement cannot fight
            // GoToPoint.
            base.Update();
        }
    }

    public void AddCDToGlissade()
    {
        isGlissadeInCD = true;
        Invoke("GlissadeCDEnd", _glissadeCD);
    }

    private bool CheckIfShouldStartGlissade()
    {
        //if the ennemy is in cd 
        if (isGlissadeInCD) { return false; }
        //if the rasta is fully in camera view
        if (!isFullyVisible())
        {
            return false;
        }
        if (IsPunching) {return false;}
        if (IsStandingUp) {return false;}
        if (!IsControllable) {return false;}
        if (AttachedPlayer == null) { return false;}
        if (!AttachedPlayer.IsControllable) {return false;}
        //check if enemy has the same height than player
        if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) { return false; }
        //Is ennemy near enought from the player (to spam the move only when he need to jump)
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) > 2) {return false;}
        //Is not too near (to spam)
        if (Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1) { return false; }
        //Is Moving to player
        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.Wait) {return false;}
        // Check if an obstacle between the rasta and the player
        if (hitObstacleMovingTo(AttachedPlayer.WrapperPosition2D)) { return false; }
        return true;
    }

    public void UpdateSpecialMove()
    {
        switch (phase)
        {
            //index 0 : check conditions and init special move attributes
            case 0:
                // Jumps directly to phase 2, which is the movement case of the switch.
                phase = 2;
                float futurPlayerPosX = 0;

                // The target is 2 units toward the player and on the enemy's own y. A missing
                // player or one at the same x counts as the right side. E.g. rasta at x 3 and
                // player at 4.5 give a target of 5.
                if (AttachedPlayer == null || AttachedPlayer.WrapperPosition.x - WrapperPosition.x >= 0)
                {
                    futurPlayerPosX = WrapperPosition.x + 2;
                }
                else
                {
                    futurPlayerPosX = WrapperPosition.x - 2;
                }

                targetPosition = new Vector2(futurPlayerPosX, WrapperPosition.y);

                IsWalking = false;
                IsPerformingGlissade = true;
                PositionFrozen = true;
                break;

            //index 1 : Performing the knockdown
            case 2:
                // Called each frame until GoToPoint reports arrival or the enemy goes off screen.
                bool glissadeFinie = GoToPoint(targetPosition, VitessePos * _glissadeSpeedMultiplier, 1);
                if (IsOutOfScreen() || glissadeFinie)
                {
                    IsPerformingGlissade = false;
                    isGlissadeInCD = true;
                    Invoke("GlissadeCDEnd", _glissadeCD);
                    currentState = Etat.Wait;
                    // A weapon value of 0 means no weapon, so the plain stand-up animation plays;
                    // otherwise the weapon variant plays.
                    if (WeaponCarried == 0)
                    {
                        CharAnimator.Play("standUp");
                    }
                    else
                    {
                        CharAnimator.Play("weapon_standUp");
                    }
                    phase = 0;
                }
                break;
        }
    }

    // Déclenche l'index suivant
    private void NextPhase()
    {
        CancelInvoke("NextPhase");
        phase++;
    }

    private void GlissadeCDEnd()
    {
        // Cancels every other pending call: when several cooldowns are queued, the first to come
        // due clears the flag and the rest are dropped.
        CancelInvoke("GlissadeCDEnd");
        isGlissadeInCD = false;
    }

    // UTILITY

    private bool isFullyVisible()
    {
        float enemyStartPosX = Camera.main.WorldToScreenPoint(WrapperPosition).x;
        // Passes only when the wrapper's screen x is above 0 and below the screen width minus the
        // collider's x size.
        return enemyStartPosX > 0 && enemyStartPosX < Screen.width - WrapperCollider.size.x;
    }
}
