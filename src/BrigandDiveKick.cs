/*
 * Drives the brigand's dive-kick jump from an animator state. Entry aims the jump at the attached
 * player, or to the left when there is none, and starts the upward force from ForceSaut. Each
 * update sets the horizontal speed and turns the jump into a knockdown kick once the force goes
 * negative. It moves the body by force times frame time while a gravity of 25 per second lowers
 * the force. Landing clears the kick, plays jump_recover and sets diveKickCD to 3, which
 * BrigandStateMachine counts down.
 */
using UnityEngine;

public class BrigandDiveKick : StateMachineBehaviour
{
    BrigandStateMachine brigandGirl;
    Vector2 defaultDiveKickTriggerOffset;
    Vector2 defaultKickTriggerOffset;
    float force, gravite;
    float forceInitiale;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        defaultDiveKickTriggerOffset = new Vector2(-0.25f, 0.43f);
        defaultKickTriggerOffset = new Vector2(-0.28f, 0.85f);

        brigandGirl = animator.transform.parent.gameObject.GetComponentInChildren<BrigandStateMachine>();
        brigandGirl.IsWalking = false;
        animator.applyRootMotion = true;
        brigandGirl.Wrapper.layer = 9;
        forceInitiale = brigandGirl.ForceSaut;        
        force = forceInitiale;
        gravite = 25f;
        // Example: a player at x 4 and a brigand at x 6 give -1, a jump to the left.
        brigandGirl.JumpDirection = (brigandGirl.AttachedPlayer == null || brigandGirl.AttachedPlayer.WrapperPosition.x < brigandGirl.WrapperPosition.x) ? -1 : 1;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (brigandGirl.IsPaused)
        {
            return;
        }
        float vitesseX = 0f;
        if (brigandGirl.IsControllable)
        {
            if (brigandGirl.JumpDirection == -1)
            {
                // Base speed is 1.7 times the configured speed and is tripled during the kick,
                // giving 5.1 times.
                vitesseX = -1f * Lib.Config.speed * 1.7f;
                brigandGirl.PositionRight = false;
            }
            else if (brigandGirl.JumpDirection == 1)
            {
                vitesseX = +1f * Lib.Config.speed * 1.7f;
                brigandGirl.PositionRight = true;
            }

            //éventuellement pour les sauts vers l'avant en mode sprint
            if (brigandGirl.IsEnemy())
            {
                vitesseX *= animator.GetFloat("longueurSautMultiplier");
            }

            brigandGirl.PositionFrozen = true;
            if (brigandGirl.IsKicking)
            {
                vitesseX *= 3;
            }
            brigandGirl.VitesseX = vitesseX;
        }
        else
        {
            // Losing control mid-jump ends the dive kick and flags an air fall.
            brigandGirl.IsDiveKicking = false;
            brigandGirl.IsFallingFromAir = true;
        }
        
        //si le perso n'est pas en TombdeChut, ou qu'il est ramassé, mais que la force continue d'augmenter : il se redresse instantanément en position de chute
        if (brigandGirl.JumpPhase != 3 && force < 0f && !brigandGirl.IsKicking && brigandGirl.IsControllable)
        {
            brigandGirl.JumpPhase = 2;
            brigandGirl.IsKicking = true;
            brigandGirl.KickTrigger.enabled = true;
            brigandGirl.ForceVerticalJumpKickSprite();
            brigandGirl.IsAttackingKnockDown = true;
            // The default offset points left, so its x is mirrored when facing right: (0.25, 0.43)
            // instead of (-0.25, 0.43).
            brigandGirl.KickTrigger.offset = (brigandGirl.PositionRight) ? new Vector2(-defaultDiveKickTriggerOffset.x, defaultDiveKickTriggerOffset.y) : defaultDiveKickTriggerOffset;
        }

        if (brigandGirl.Hauteur <= 0 && force < 0f) //retombée au sol
        {
            brigandGirl.IsKicking = false;
            brigandGirl.IsAttackingKnockDown = false;
            brigandGirl.KickTrigger.offset = defaultKickTriggerOffset;
            brigandGirl.RemoveForceSprite();
            brigandGirl.KickTrigger.enabled = false;
            brigandGirl.RigidBody.velocity = Vector2.zero;
            brigandGirl.JumpPhase = 3;
            brigandGirl.Hauteur = 0;
            animator.Play("jump_recover");
            // Folds the animator's local height into the wrapper before zeroing it, which keeps
            // the body's world position on landing.
            brigandGirl.WrapperPosition = new Vector3(brigandGirl.WrapperPosition.x, brigandGirl.WrapperPosition.y + animator.transform.localPosition.y, brigandGirl.WrapperPosition.z);
            animator.transform.localPosition = Vector3.zero;

            brigandGirl.VitesseX = 0f;
            brigandGirl.RemoveForceSprite();
            brigandGirl.KickTrigger.enabled = false;
            brigandGirl.diveKickCD = 3;
        }
        else
        {
            // Example: force 8 and a 0.02 s frame rise by 0.16 and drop the force by 0.5. A step
            // that would pass below the ground is cut to land exactly at Hauteur 0, without
            // lowering the force.
            float longueurSaut = force * Time.deltaTime;
            if (brigandGirl.Hauteur + longueurSaut < 0)
            {            
                brigandGirl.transform.Translate(new Vector3(0, -brigandGirl.Hauteur, 0));
                brigandGirl.Hauteur = 0;
            }
            else
            {
                brigandGirl.transform.Translate(new Vector3(0, longueurSaut, 0));
                brigandGirl.Hauteur += longueurSaut;
                force -= gravite * Time.deltaTime;
            }
        }
    }
}
