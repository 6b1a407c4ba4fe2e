/*
 * On entering idle, a boss left in SpecialMove or Busy is switched to MoveForward so its AI
 * resumes; any other state is kept. Exit does nothing.
 */
using UnityEngine;

public class FinalBossIdle : StateMachineBehaviour
{
    private FinalBossStateMachine finalBoss;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.GetComponent<FinalBossStateMachine>();
        if (finalBoss.currentState == EnemyStateMachine.Etat.SpecialMove || finalBoss.currentState == EnemyStateMachine.Etat.Busy)
        {
            finalBoss.currentState = EnemyStateMachine.Etat.MoveForward;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

}
