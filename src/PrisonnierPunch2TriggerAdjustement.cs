using UnityEngine;

/// <summary>
/// While the second punch animation state is active, the punch trigger's horizontal offset is 0.37
/// instead of 0.42, and its sign, which gives the facing side, is kept.
/// </summary>
public class PrisonnierPunch2TriggerAdjustement : StateMachineBehaviour
{
    private EnemyStateMachine enemy;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        // The sign of the current x offset is preserved, so -0.42 becomes -0.37 and 0.42 becomes
        // 0.37; y is left unchanged.
        enemy.PunchTrigger.offset = (enemy.PunchTrigger.offset.x < 0) ? new Vector2(-0.37f, enemy.PunchTrigger.offset.y) : new Vector2(0.37f, enemy.PunchTrigger.offset.y);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy.PunchTrigger.offset = (enemy.PunchTrigger.offset.x < 0) ? new Vector2(-0.42f, enemy.PunchTrigger.offset.y) : new Vector2(0.42f, enemy.PunchTrigger.offset.y);
    }
}
