/*
 * Animator state behaviour for an enemy's weapon attack. On entry it caches the enemy and its
 * Weapon collider, sets the Busy state, enables the collider as a knockdown attack, and sizes the
 * box and Attack from the carried weapon. Exit disables the collider again, relying on the fields
 * cached on entry.
 */
using UnityEngine;

public class EnemyWeaponPunch : StateMachineBehaviour
{
    private BoxCollider2D weaponCollider;
    private EnemyStateMachine enemy;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        weaponCollider = enemy.GetComponentInChildren<Weapon>().GetComponent<BoxCollider2D>();

        enemy.ComboLength = 0;
        enemy.currentState = EnemyStateMachine.Etat.Busy;
        weaponCollider.enabled = true;

        enemy.IsAttackingKnockDown = true;
        enemy.IsPunching = false;

        // WeaponCarried values 1 to 3 map to cases 0 to 2. For example, 3 selects the widest box
        // with Attack 8. Any other value keeps the previous shape and Attack.
        switch (enemy.WeaponCarried - 1)
        {
            case 0:
                weaponCollider.offset = new Vector2(0.11f, 0f);
                weaponCollider.size = new Vector2(0.64f, 0.11f);
                enemy.Attack = 7;
                break;
            case 1:
                weaponCollider.offset = new Vector2(-0.03f, 0);
                weaponCollider.size = new Vector2(0.64f, 0.11f);
                enemy.Attack = 6;
                break;
            case 2:
                weaponCollider.offset = new Vector2(0.05f, 0.03f);
                weaponCollider.size = new Vector2(0.76f, 0.15f);
                enemy.Attack = 8;
                break;
            default:
                break;
        }

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        weaponCollider.enabled = false;

        enemy.IsAttackingKnockDown = false;
    }
}
