/*
 * Runs the falling part of the boss's jump. The vertical speed saved by the jump state is taken
 * over here, and gravity is applied each frame until the boss is back at height 0. On landing it
 * clears the kick and sets JumpPhase to 3. It then sends the animator to jumpFastRecover, which
 * leads into another jump while jumpLoop is under 3, or to jumpRecover, whose exit resets jumpLoop
 * and picks the next action.
 */
using UnityEngine;

//Script afin de gerer la phase 2 du Jump du FinalBoss, plongeon à la verticale sur le joueur


public class FinalBossJumpKick : StateMachineBehaviour
{
    FinalBossStateMachine finalBoss;
    float force;
    float gravite;
    float forceInitiale;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.transform.parent.gameObject.GetComponentInChildren<FinalBossStateMachine>();

        finalBoss.IsWalking = false;

        animator.applyRootMotion = true;

        finalBoss.Wrapper.layer = 9;

        // The jump state stores ForceSaut only once its own force has gone below zero, so the boss
        // enters this state already moving downward.
        forceInitiale = finalBoss.ForceSaut;
        force = forceInitiale;
        gravite = 25;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (finalBoss.IsPaused)
        {
            return;
        }

        float xSpeed = 0;

        if (finalBoss.JumpDirection == -1)
        {
            xSpeed = -1f * Lib.Config.speed * 1.7f;
            finalBoss.PositionRight = false;
        }
        else if (finalBoss.JumpDirection == 1)
        {
            xSpeed = 1f * Lib.Config.speed * 1.7f;
            finalBoss.PositionRight = true;
        }
        xSpeed *= animator.GetFloat("longueurSautMultiplier");

        // Landing needs both conditions. A boss at height 0 that is still moving up, or one still
        // above ground, keeps integrating instead.
        if (finalBoss.Hauteur <= 0 && force < 0)
        {
            finalBoss.IsKicking = false;
            finalBoss.RigidBody.velocity = Vector2.zero;
            finalBoss.JumpPhase = 3;
            finalBoss.Hauteur = 0;

            // The jump state adds 1 to jumpLoop on every entry, so the first and second landings
            // loop back quickly and the third goes to the slow recover.
            if (animator.GetInteger("jumpLoop") < 3)
            {
                animator.Play("jumpFastRecover");
            }
            else
            {
                animator.Play("jumpRecover");
            }

            // Moves the vertical offset built up on the animator's transform into the wrapper
            // position, then zeroes it, so the boss stays where it landed.
            finalBoss.WrapperPosition = new Vector3(finalBoss.WrapperPosition.x, finalBoss.WrapperPosition.y + animator.transform.localPosition.y, finalBoss.WrapperPosition.z);
            animator.transform.localPosition = Vector3.zero;

            finalBoss.VitesseX = 0;

            finalBoss.RemoveForceSprite();

            finalBoss.KickTrigger.enabled = false;
        }

        else
        {
            // Gravity step, for example force -2, gravite 25, dt 0.02: the boss drops 0.04 and
            // force becomes -2.5. A step that would go below 0 is clamped so Hauteur ends exactly
            // at 0.
            float newHeight = force * Time.deltaTime;
            if (finalBoss.Hauteur + newHeight < 0)
            {
                finalBoss.transform.Translate(new Vector3(0, -finalBoss.Hauteur, 0));
                finalBoss.Hauteur = 0;
            }
            else
            {
                finalBoss.transform.Translate(new Vector3(0, newHeight, 0));
                finalBoss.Hauteur += newHeight;
                force -= gravite * Time.deltaTime;
            }
        }
    }
}
