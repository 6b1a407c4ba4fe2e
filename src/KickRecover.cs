using UnityEngine;

public class KickRecover : StateMachineBehaviour {
    private PlayableChar player;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player = animator.gameObject.GetComponent<PlayableChar>();
        // The speed is multiplied rather than assigned, so it stacks with any speed already set;
        // exit resets it to 1.
        if (player.FuryActivated)
            animator.speed *= player.furyAttackSpeedModifier;
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Input can only be checked when the data manager and action set exist; otherwise walking
        // is not resumed.
        if (player.globalDataManager != null && player.playerActionSet != null) {
            // Holding either direction when recovery ends resumes walking without a new press.
            if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet) || player.globalDataManager.keyRightIsPressed(player.playerActionSet)) {
                animator.SetBool("walk", true);
            }
        }
        // Undoes the fury speed-up so later states play at normal speed.
        animator.speed = 1;
    }
}
