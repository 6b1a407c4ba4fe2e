/*
 * During the yeti's punch the punch trigger is on and IsPunching is cleared on entry. On exit the
 * trigger is switched off and physics simulation, which YetiPunchStartup disabled, is turned back
 * on.
 */
using UnityEngine;

public class YetiPunch : StateMachineBehaviour
{

    private Boss4StateMachine yeti;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        yeti = animator.GetComponent<Boss4StateMachine>();
        yeti.PunchTrigger.enabled = true;
        yeti.IsPunching = false;
    }
    // OnStateExit is calleds when exiting a state.
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        yeti.CharAnimator.GetComponent<Rigidbody2D>().simulated = true;
        yeti.PunchTrigger.enabled = false;
    }
}
