/*
 * Entering this state sets the yeti's walk-with-rock mode, so its Update moves it onto the
 * player's row before the throw.
 */
using UnityEngine;

public class YetiWalkWithRock : StateMachineBehaviour
{
    private Boss4StateMachine yeti;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        yeti = animator.GetComponent<Boss4StateMachine>();
        yeti.StartWalkWithRock();
    }
}
