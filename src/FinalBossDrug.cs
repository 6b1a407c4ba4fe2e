/*
 * When the drug state ends, the boss moves up one palier, capped at 3. It then clears both drug
 * flags, resets all timers and goes back to moving forward.
 */
using UnityEngine;

public class FinalBossDrug : StateMachineBehaviour
{
    private FinalBossStateMachine finalBoss;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.GetComponent<FinalBossStateMachine>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // For example, palier 1 becomes 2 with 4 more Attack and 0.1 more VitessePos. At palier 3
        // only the reset below runs.
        if (finalBoss.Palier < 3)
        {
            finalBoss.Palier++;
            finalBoss.Attack += 4;
            finalBoss.VitessePos += 0.1f;
        }

        animator.SetBool("drug", false);
        finalBoss.Drug = false;

        finalBoss.resetAllTimers();
        finalBoss.currentState = EnemyStateMachine.Etat.MoveForward;
    }
}
