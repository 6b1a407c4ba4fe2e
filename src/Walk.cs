/*
 * Handles a walking animator state. Each frame it rebuilds the player's velocity from the held
 * direction keys, tracks facing, and starts a punch when allowed; velocity is zeroed on exit.
 */
using UnityEngine;

public class Walk : StateMachineBehaviour
{

    PlayableChar player;
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        player = animator.GetComponent<PlayableChar>();

        // Entering while a punch is still recovering blocks chaining into a combo.
        if(animator.GetFloat("punchRecover") > 0) {
            player.CanCombo = false;
        }
		
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        // These early returns come before the zeroing below, so the previous velocity is kept
        // while paused or forced uncontrollable; a disabled player instead ends up at zero.
        if (player.IsPaused) return;
        if (player.forceIncontrollable) return;


        player.VitesseX = 0;
        player.VitesseY = 0;

        if (player.enabled == false) {
            return;
        }

        

        // Keys add together: left plus right cancels to zero X but leaves the character facing
        // right because right is checked last; with speed 2, up plus right gives 2 on both axes.
        if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet))
        {
            player.VitesseX = player.VitesseX - player.VitesseDeplacement * 1;
            player.PositionRight = false;
        }


        if (player.globalDataManager.keyRightIsPressed(player.playerActionSet))
        {
            player.VitesseX = player.VitesseX + player.VitesseDeplacement * 1;
            player.PositionRight = true;
        }

        if (player.globalDataManager.keyUpIsPressed(player.playerActionSet))
        {
            player.VitesseY = player.VitesseY + player.VitesseDeplacement * 1;
        }


        if (player.globalDataManager.keyDownIsPressed(player.playerActionSet))
        {
            player.VitesseY = player.VitesseY - player.VitesseDeplacement * 1;
        }



        // A punch starts only when no kick was pressed this frame, punch recovery has run out and
        // the player is controllable.
        if (player.enabled && player.globalDataManager.keyKickWasPressed(player.playerActionSet) == true && player.IsControllable == true)
        {
            
        }else if (player.enabled && player.globalDataManager.keyPunchWasPressed(player.playerActionSet) == true && animator.GetFloat("punchRecover") <= 0 && player.IsControllable == true)
        {
            player.IsPunching = true;
            
        }



        // Only the hurt box's X offset is reset; its Y offset is kept.
        player.HurtBoxTrigger.offset = new Vector2(0f, player.HurtBoxTrigger.offset.y);

    }

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        player.VitesseX = 0;
        player.VitesseY = 0;


    }
}
