/*
 * Marks the enemy idle and not hit on entering the idle state, and puts its wrapper on layer 11.
 * Leaving the state clears the idle flag.
 */
using UnityEngine;

public class EnemyIdle : StateMachineBehaviour {

    EnemyStateMachine enemy;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.IsIdle = true;
        enemy.IsHit = false;
        enemy.Wrapper.layer = 11;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Guards the case where exit runs without a prior entry having set enemy.
        if (enemy != null) {
            enemy.IsIdle = false;
        }
    }
}
