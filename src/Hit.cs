/*
 * Animator state behaviour for taking a hit. On entry it clears the hit, walk, kick and
 * controllable flags, resets the charge and stops horizontal speed. On exit control returns, and
 * walk is set again if any direction is still held, so movement resumes without a new press.
 */
using UnityEngine;

public class Hit : StateMachineBehaviour
{
    private PlayableChar player;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        player = animator.GetComponent<PlayableChar>();
        animator.SetBool("hit", false);
        animator.SetBool("walk", false);
        animator.SetBool("kick", false);
        animator.SetBool("controllable", false);
        player.ResetCharge();
        player.VitesseX = 0;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("controllable", true);
        // Directions are only checked when the player has an action set.
        if (player.playerActionSet != null)
        {
            if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet) || player.globalDataManager.keyRightIsPressed(player.playerActionSet) || player.globalDataManager.keyUpIsPressed(player.playerActionSet) || player.globalDataManager.keyDownIsPressed(player.playerActionSet))
            {
                animator.SetBool("walk", true);
            }
        }
    }
}
