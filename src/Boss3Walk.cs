/*
 * Animator walk behaviour for the third boss. While walking, an Attack becomes a Dodge whenever
 * both of its cooldowns are active, and any SpecialMove is reset to MoveForward.
 */
using UnityEngine;

public class Boss3Walk : StateMachineBehaviour
{
    Boss3StateMachine enemy;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Cached on entry; OnStateUpdate relies on it.
        enemy = animator.GetComponent<Boss3StateMachine>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.IsPaused)
            return;

        if (enemy.isLanceFlammeCD == true && enemy.isGlissadeInCD == true)
        {
            if (enemy.currentState == EnemyStateMachine.Etat.Attack)
                enemy.currentState = EnemyStateMachine.Etat.Dodge;
        }

        if (enemy.currentState == EnemyStateMachine.Etat.SpecialMove)
            enemy.currentState = EnemyStateMachine.Etat.MoveForward;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
