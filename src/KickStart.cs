using UnityEngine;

public class KickStart : StateMachineBehaviour
{
    private PlayableChar player;
    //  OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player = animator.gameObject.GetComponent<PlayableChar>();
        player.IsAttackingToss = true;
        // Clears the kick and walk flags on entry so the kick does not retrigger and walking does
        // not override it.
        animator.SetBool("kick", false);
        animator.SetBool("walk", false);
        // Fury speeds up only this startup state; exit resets the speed to 1.
        if (player.FuryActivated)
            animator.speed *= player.furyAttackSpeedModifier;
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = 1;
        player.IsAttackingToss = false;
    }
}
