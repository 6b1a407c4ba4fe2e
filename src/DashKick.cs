/*
 * Animator state behaviour for a dash kick. On entry it turns the dash into a knock-down attack
 * using dash damage, shifts the hurtbox and swaps the kick trigger's shape. It then drives
 * horizontal speed for 0.35 seconds before forcing a landing recovery. The trigger's original
 * offset and size are stored on entry and put back on exit.
 */
using UnityEngine;

public class DashKick : StateMachineBehaviour
{
    private PlayableChar player;
    private Vector2 kickTriggerSizeAtStart;
    private Vector2 kickTriggerOffsetAtStart;

    private BoxCollider2D kickTrigger;

    private float duration;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        duration = 0.35f;
        player = animator.GetComponent<PlayableChar>();
        player.DashState = 0;
        player.IsKicking = false;
        player.IsAttackingKnockDown = true;
        player.IsDashKicking = true;
        player.Attack = player.dashKickDamages;


        // The hurtbox shifts 0.25 against the facing: -0.25 when facing right and 0.25 when facing
        // left. Exit sets its x back to 0.
        player.HurtBoxTrigger.offset = player.PositionRight ? new Vector2(-0.25f, player.HurtBoxTrigger.offset.y) : new Vector2(0.25f, player.HurtBoxTrigger.offset.y);

        // The trigger is found by path, as a child named kickTrigger under the animator's parent
        // object.
        kickTrigger = GameObject.Find(animator.transform.parent.name + "/kickTrigger").GetComponent<BoxCollider2D>();
        kickTriggerOffsetAtStart = kickTrigger.offset;
        kickTriggerSizeAtStart = kickTrigger.size;
        kickTrigger.offset = player.dashKickOffset;
        kickTrigger.size = player.dashKickSize;
        kickTrigger.enabled = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (player.IsPaused)
        {
            return;
        }
        
        // The countdown only runs on unpaused frames, so pauses lengthen the dash.
        duration -= Time.deltaTime;

        animator.SetFloat("vitesseX", 0);
        animator.SetFloat("vitesseY", 0);

        // Each frame, speed is reset to 0 and then set to three times the configured speed in the
        // facing direction.
        if (!player.PositionRight)
        {
            animator.SetFloat("vitesseX", animator.GetFloat("vitesseX") - (Lib.Config.speed * 3));
            animator.SetBool("PositionRight", false);
        }
        else
        {
            animator.SetFloat("vitesseX", animator.GetFloat("vitesseX") + (Lib.Config.speed * 3));
            animator.SetBool("PositionRight", true);
        }

        if (player.globalDataManager.keyKickWasPressed(player.playerActionSet) && animator.GetBool("controllable"))
        {
            animator.SetBool("kick", true);
        }

        // Once time runs out, the recovery state depends on whether a weapon is carried. Speed is
        // then zeroed and the knock-down flag cleared.
        if (duration <= 0)
        {
            if (player.WeaponCarried != 0)
            {
                animator.Play("weapon_jump_recover");
            }
            else
            {
                animator.Play("jump_recover");
            }
            animator.SetFloat("vitesseX", 0);
            animator.SetFloat("vitesseY", 0);
            player.IsAttackingKnockDown = false;
        }

        if (!player.IsControllable)
        {
            player.IsDashKicking = false;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player.IsDashKicking = false;
        player.HurtBoxTrigger.offset = new Vector2(0, player.HurtBoxTrigger.offset.y);
        kickTrigger.offset = kickTriggerOffsetAtStart;
        kickTrigger.size = kickTriggerSizeAtStart;
        kickTrigger.enabled = false;
    }
}
