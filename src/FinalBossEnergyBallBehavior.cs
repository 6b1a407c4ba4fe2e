/*
 * When the energy-ball state ends, the boss chooses its next action, then clears the EnergyBall
 * flag. The boss is cached on entry for use on exit.
 */
using UnityEngine;

public class FinalBossEnergyBallBehavior : StateMachineBehaviour
{
    private FinalBossStateMachine finalBoss;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.GetComponent<FinalBossStateMachine>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss.DefineWhatToDoNext();
        finalBoss.EnergyBall = false;
    }
}
