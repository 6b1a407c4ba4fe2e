/*
 * Switches off boss 2's EnemyTriggerHandler when the punch start state is entered;
 * Boss2WeaponPunch turns it back on on exit.
 */
using UnityEngine;

public class Boss2WeaponPunchStart : StateMachineBehaviour
{
    Boss2StateMachine boss2;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss2 = animator.GetComponent<Boss2StateMachine>();
        boss2.GetComponent<EnemyTriggerHandler>().enabled = false;
    }
}
