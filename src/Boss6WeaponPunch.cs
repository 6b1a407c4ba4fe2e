/*
 * Configures the boss's weapon hitbox for a punch animation state. On entry it enables the weapon
 * collider, marks the attack as a knockdown punch and sizes the collider and Attack by the weapon
 * carried. On exit it disables the collider and clears the flags.
 */
using UnityEngine;

public class Boss6WeaponPunch : StateMachineBehaviour {
	private BoxCollider2D weaponCollider;
	private EnemyStateMachine enemy;


	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.applyRootMotion = false;
		enemy = animator.GetComponent<EnemyStateMachine>();
		weaponCollider = enemy.GetComponentInChildren<Weapon> ().GetComponent<BoxCollider2D> ();
		enemy.ComboLength = 0;
		enemy.currentState = EnemyStateMachine.Etat.Busy;
		weaponCollider.enabled = true;
		enemy.IsAttackingKnockDown = true;
		enemy.IsPunching = true;
		// Only weapons 1 to 3 are handled; any other value keeps the collider's previous offset
		// and size and the previous Attack.
		switch (enemy.WeaponCarried) {
		case 1:
			weaponCollider.offset = new Vector2(0.04f, -0.03f);
			weaponCollider.size = new Vector2(0.52f, 0.22f);
			enemy.Attack = 15;
			break;
		case 2:
			weaponCollider.offset = new Vector2(0.15f, 0);
			weaponCollider.size = new Vector2(0.75f, 0.22f);
			enemy.Attack = 20;
			break;
		case 3:
			weaponCollider.offset = new Vector2(0.31f, 0);
			weaponCollider.size = new Vector2(1.2f, 0.22f);
			enemy.Attack = 25;
			break;
		}
	}
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		weaponCollider.enabled = false;
		enemy.IsAttackingKnockDown = false;
		enemy.IsPunching = false;
	}
}
