/*
 * For the second punch state, moves the enemy punch trigger to (±0.44, 0.9) and restores (±0.54,
 * 0.93) on exit, keeping the side given by the current offset sign.
 */
using UnityEngine;

public class CuisinierPunch2TriggerAdjustement : StateMachineBehaviour {
    EnemyStateMachine enemy;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.PunchTrigger.offset = (enemy.PunchTrigger.offset.x < 0) ? new Vector2(-0.44f, 0.9f) : new Vector2(0.44f, 0.9f);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy.PunchTrigger.offset = (enemy.PunchTrigger.offset.x < 0) ? new Vector2(-0.54f, 0.93f) : new Vector2(0.54f, 0.93f);
    }
}
