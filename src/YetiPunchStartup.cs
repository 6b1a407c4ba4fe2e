/*
 * Turns off Rigidbody2D simulation on the animator's object for the punch windup; YetiPunch turns
 * it back on when its state exits.
 */
using UnityEngine;

public class YetiPunchStartup : StateMachineBehaviour
{
    private Boss4StateMachine yeti;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        yeti = animator.GetComponent<Boss4StateMachine>();

        yeti.CharAnimator.GetComponent<Rigidbody2D>().simulated = false;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
