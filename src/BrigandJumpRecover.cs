/*
 * On entering jump recovery, fetches the brigand again, sets its wrapper layer and ends the dive
 * kick; leaving the state unfreezes the position that the dive kick froze.
 */
using UnityEngine;

public class BrigandJumpRecover : StateMachineBehaviour
{
    BrigandStateMachine brigandGirl;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        brigandGirl = animator.GetComponent<BrigandStateMachine>();
        brigandGirl.Wrapper.layer = 9;
        brigandGirl.IsDiveKicking = false;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        brigandGirl.PositionFrozen = false;
    }
}
