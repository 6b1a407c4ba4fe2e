/*
 * Runs boss 3's active flame state. It freezes the boss and plays "boss3flame" on the first
 * child's Animator. On exit it clears the punch and uppercut flags, returns to MoveForward and
 * calls AddCDtoGlissade with 0.2.
 */
using UnityEngine;

public class Boss3LanceFlammeActive : StateMachineBehaviour
{
    Boss3StateMachine boss3;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3 = animator.GetComponent<Boss3StateMachine>();
        boss3.PositionFrozen = true;
        boss3.transform.GetChild(0).GetComponent<Animator>().Play("boss3flame");
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3.PositionFrozen = false;
        boss3.IsPunching = false;
        boss3.IsPerformingUppercut = false;
        boss3.currentState = EnemyStateMachine.Etat.MoveForward;
        boss3.AddCDtoGlissade(0.2f);
    }
}
