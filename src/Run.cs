/*
 * Drives a dash animator state. Each frame it sets horizontal speed from the player's dash
 * direction at three times walking speed, and turns a kick or punch press into a kick. The dash is
 * cleared when control is lost or the state ends.
 */
using UnityEngine;

public class Run : StateMachineBehaviour
{
    private PlayableChar player;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        
        player = animator.GetComponent<PlayableChar>();
    }

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (player.IsPaused)
            return;
        

        // Speeds are zeroed first, so a DashState of 0 leaves the character still; with
        // VitesseDeplacement 2, DashState 1 gives vitesseX of -6.
        animator.SetFloat("vitesseX", 0.0f);
        animator.SetFloat("vitesseY", 0.0f);


        if (player.DashState == 1) {
            animator.SetFloat("vitesseX", animator.GetFloat("vitesseX") - (player.VitesseDeplacement*3));
            animator.SetBool("PositionRight", false);
        }

        if (player.DashState == 2) {
            animator.SetFloat("vitesseX", animator.GetFloat("vitesseX") + (player.VitesseDeplacement*3));
            animator.SetBool("PositionRight", true);
        }

        bool kickPressed = 
            player.globalDataManager.keyKickWasPressed(player.playerActionSet) 
            || player.globalDataManager.keyPunchWasPressed(player.playerActionSet);

        if (kickPressed && animator.GetBool("controllable")) {

            animator.SetBool("kick", true);
        }

        if(player.IsControllable == false) {
            player.DashState = 0;
        }

    }

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        animator.SetFloat("vitesseX", 0);
        animator.SetFloat("vitesseY", 0);

        // Resetting DashState keeps a later entry into this state from resuming the old dash.
        player.DashState = 0;
    }


}
