using UnityEngine;

/// <summary>
/// Enemy that uppercuts a player jumping close above it.
/// </summary>
public class PrisonnierStateMachine : EnemyStateMachine
{
    public float _hauteurMinToPerformUppercut = 0.30f;
    public int _uppercutDamages = 5;
  
    // Getter Setters

    public bool IsPerformingUppercut
    {
        get { return CharAnimator.GetBool("uppercut"); }
        set { CharAnimator.SetBool("uppercut", value); }
    }

    public override void Update()
    {
        if (IsPaused) { return; }
        // The uppercut check runs before base.Update so the base logic already sees the
        // SpecialMove state this frame.
        if (currentState != Etat.SpecialMove && CheckIfShouldStartUppercut())
        {
            currentState = EnemyStateMachine.Etat.SpecialMove;
        }
        base.Update();
        if (currentState == Etat.SpecialMove)
        {
            UpdateSpecialMove();
            // Attack toss is forced on for the whole special move and off in every other state.
            IsAttackingToss = true;
        }
        else
        {
            if (currentState == Etat.Busy)
            {
                IsPerformingUppercut = false;
            }
            IsAttackingToss = false;
        }

        // Losing control, for example by being hit, cancels a pending uppercut.
        if (!IsControllable)
        {
            IsPerformingUppercut = false;
        }
    }

    /// <summary>
    /// Every condition must hold: the enemy is free, the player is airborne at least the minimum
    /// height, on the same ground line, within 1 unit in x, but not in body contact.
    /// </summary>
    private bool CheckIfShouldStartUppercut()
    {
        //Is not punching
        if (IsPunching) { return false; }
        //Is not healing
        if (IsStandingUp) { return false; }
        //Is not in busy mode
        if (!IsControllable) { return false; }
        //If the player is not null
        if (AttachedPlayer == null) { return false; }
        //If the player is controllable
        if (!AttachedPlayer.IsControllable) { return false; }
        //Is player jumping ?
        if (AttachedPlayer.JumpPhase == 0) { return false; }
        //Is player really high enough
        if (AttachedPlayer.Hauteur < _hauteurMinToPerformUppercut) { return false; }
        //If the enemy is not in front of the player
        if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) { return false; }
        //Is ennemy not not far away from the player (to spam the move only when the player is jumping)
        if (Mathf.Abs(WrapperPosition.x - AttachedPlayer.WrapperPosition.x) > 1) { return false; }
        //Is ennemy not walking or doing nothing
        if (currentState != Etat.MoveForward && currentState != Etat.MoveBack && currentState != Etat.Wait) { return false; }
        //Is enemy touching player?
        if (DetectionCollider.IsTouching(AttachedPlayer.WrapperCollider)) { return false; }
        return true;
    }

    public void UpdateSpecialMove()
    {
        // Phase 0 only raises the animator flag; the animation behaviours do the rest.
        switch (phase)
        {
            //index 0 : check conditions and init special move attributes
            case 0:
                phase = 1;
                IsPerformingUppercut = true;
                break;
        }
    }

    private bool isFullyVisible()
    {
        float enemyStartPosX = Camera.main.WorldToScreenPoint(WrapperPosition).x;
        return enemyStartPosX > 0 && enemyStartPosX < Screen.width - WrapperCollider.size.x;
    }
}
