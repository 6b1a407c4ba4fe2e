/*
 * For the cook's lariat animation state, turns the enemy punch trigger into a bar 1.16 long at
 * height 0.82, tilted 22 degrees, enables it as a knockdown hit and raises the ground trigger
 * height to 0.4. Each update re-aims the bar with the current facing. Exit restores a 0.47 punch
 * box at (±0.54, 0.93) on the current side, disables it and the knockdown flag, resets the ground
 * height to 0.07 and clears IsPerformingLariat. Exit needs the enemy to be a CuisinierStateMachine
 * because of the cast.
 */
using UnityEngine;

public class CuisinierLariatTriggerAdjustement : StateMachineBehaviour
{
    EnemyStateMachine enemy;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.PunchTrigger.offset = new Vector2(0.33f, 0.82f);
        // offset.x was just set positive, so entry always uses +22 degrees until the first update
        // re-aims it.
        enemy.PunchTrigger.transform.rotation =
            (enemy.PunchTrigger.offset.x < 0) ? Quaternion.Euler(0, 0, -22) : Quaternion.Euler(0, 0, 22);
        
        enemy.PunchTrigger.size = new Vector2(1.16f, 0.1f);
        enemy.PunchTrigger.enabled = true;
        enemy.IsAttackingKnockDown = true;
        enemy.GroundTrigger.size = new Vector2(enemy.GroundTrigger.size.x, 0.4f);
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.IsPaused)
        {
            return;
        }
        enemy.PunchTrigger.offset = new Vector2(enemy.PositionRight ? 0.33f : -0.33f, 0.82f);
        enemy.PunchTrigger.transform.rotation =
            (!enemy.PositionRight) ? Quaternion.Euler(0, 0, -22) : Quaternion.Euler(0, 0, 22);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The side is read from the offset sign that the last update left, so the restored box
        // stays on the facing side.
        enemy.PunchTrigger.offset =(enemy.PunchTrigger.offset.x<0)? new Vector2(-0.54f, 0.93f): new Vector2(0.54f, 0.93f);
        enemy.PunchTrigger.transform.rotation =Quaternion.Euler(0, 0, 0);
        enemy.PunchTrigger.size = new Vector2(0.47f, 0.1f);
        enemy.PunchTrigger.enabled = false;
        enemy.IsAttackingKnockDown = false;
        enemy.GroundTrigger.size = new Vector2(enemy.GroundTrigger.size.x, 0.07f);
        ((CuisinierStateMachine)enemy).IsPerformingLariat = false;
    }
}
