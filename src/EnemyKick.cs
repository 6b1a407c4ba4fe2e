/*
 * Each entry into the kick state uses up one step of ComboLength and enables the kick collider
 * while the state runs. The kick flag keeps the chain going while steps remain, and otherwise the
 * enemy goes Busy. For example, ComboLength 2 gives one repeat and then stops. The enemy counts as
 * a knockdown attacker until exit.
 */
using UnityEngine;

public class EnemyKick : StateMachineBehaviour {

    BoxCollider2D kickCollider;
    EnemyStateMachine enemy;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        kickCollider = GameObject.Find(animator.transform.parent.name + "/kickTrigger").GetComponent<BoxCollider2D>();
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.IsAttackingKnockDown = true;
        enemy.ComboLength--;
        if (enemy.ComboLength > 0) {
            animator.SetBool("kick", true);
        } else {
            animator.SetBool("kick", false);
            enemy.currentState = EnemyStateMachine.Etat.Busy;
        }
        kickCollider.enabled = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        kickCollider.enabled = false;
        enemy.IsAttackingKnockDown = false;
    }
}
