/*
 * Animator state behaviour for standing still. On entry it clears attack flags, returns control
 * and stops the parent rigidbody, and it turns combos off if punchRecover is above 0. Each
 * unpaused frame, a punch press outside recovery sets IsPunching.
 */
using UnityEngine;

public class Idle : StateMachineBehaviour{
    private PlayableChar player;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        player = animator.GetComponent<PlayableChar>();
        player.IsIdle = true;
        player.IsPunching = false;
        player.IsKicking = false;
        player.Wrapper.layer = 12;
        player.IsAttackingKnockDown = false;
        player.IsControllable = true;

        animator.transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        if (animator.GetFloat("punchRecover") > 0)
        {
            player.CanCombo = false;
        }
    }
	
	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        if (player.IsPaused)
        {
            return;
        }

        // A kick press is tested first and, when it matches, leaves IsPunching unchanged even if
        // punch was also pressed that frame.
        if (player.enabled && player.globalDataManager.keyKickWasPressed(player.playerActionSet) && player.IsControllable)
        {
        }
        else if (player.enabled && player.globalDataManager.keyPunchWasPressed(player.playerActionSet) && animator.GetFloat("punchRecover") <= 0 && player.IsControllable)
        {
            player.IsPunching = true;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("idle", false);
    }
}
