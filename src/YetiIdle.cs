/*
 * Entering idle ends any rock launch, returns a SpecialMove or NotControllable yeti to
 * MoveForward, and moves its wrapper to layer 11.
 */
using UnityEngine;

public class YetiIdle : StateMachineBehaviour
{
    Boss4StateMachine yeti;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        yeti = animator.GetComponent<Boss4StateMachine>();
        yeti.IsLaunchingRock = false;
        if (yeti.currentState == EnemyStateMachine.Etat.SpecialMove || yeti.currentState == EnemyStateMachine.Etat.NotControllable)
            yeti.currentState = EnemyStateMachine.Etat.MoveForward;

        yeti.Wrapper.layer = 11;
    }
}
