using UnityEngine;

/// <summary>
/// Flying kick special move: leaving the state restarts its cooldown and hands control back to the
/// boss logic.
/// </summary>
public class Boss6Fulgurofoot : StateMachineBehaviour
{
    Boss6StateMachine boss6;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.GetComponent<Boss6StateMachine>();

    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6.Fulgurofoot = false;
        // The timer is set to the full cooldown on exit, so the wait counts from the end of the
        // move.
        boss6.fulguroFootTimer = boss6.fulguroFootCD;
        boss6.DefineWhatToDoNext();

    }
}
