/*
 * Keeps boss 3 out of stale states while idle. On entry and on every unpaused frame, an Attack
 * state becomes Dodge when both the flame and slide cooldowns are active, and SpecialMove becomes
 * MoveForward.
 */
using UnityEngine;

public class Boss3Idle : StateMachineBehaviour {
    
    Boss3StateMachine enemy;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        enemy = animator.GetComponent<Boss3StateMachine> ();
        if (enemy.isLanceFlammeCD && enemy.isGlissadeInCD && enemy.currentState == EnemyStateMachine.Etat.Attack) 
        {
			enemy.currentState = EnemyStateMachine.Etat.Dodge;
        }
        if (enemy.currentState == EnemyStateMachine.Etat.SpecialMove) {
            enemy.currentState = EnemyStateMachine.Etat.MoveForward;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.IsPaused) {
            return;
        }

        // Wait is converted to MoveForward only here, so a boss waiting on entry changes on its
        // first unpaused update.
        if (enemy.currentState == EnemyStateMachine.Etat.SpecialMove || enemy.currentState == EnemyStateMachine.Etat.Wait) {
            enemy.currentState = EnemyStateMachine.Etat.MoveForward;
        }

        if (enemy.isLanceFlammeCD && enemy.isGlissadeInCD && enemy.currentState == EnemyStateMachine.Etat.Attack)
        {
            enemy.currentState = EnemyStateMachine.Etat.Dodge;
        }
    }
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
