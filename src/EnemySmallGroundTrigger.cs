/*
 * Lets an enemy pick up a weapon it stands on. The enemy must be able to take weapons, be idle or
 * walking, carry nothing, and be neither jumping, dodging nor in a special move. The pickup copies
 * the weapon's type and life, stops all movement, sets Busy and destroys the ground object.
 */
using UnityEngine;

public class EnemySmallGroundTrigger : MonoBehaviour {

	private EnemyStateMachine thisStateMachine;
	
	void Start () {
		thisStateMachine = transform.parent.gameObject.GetComponentInChildren<EnemyStateMachine>();
	}
	
	void Update () {
	}

	public void OnTriggerStay2D(Collider2D other) {
		if (thisStateMachine.IsPaused) {
			return;
		}
		// No pickup happens while shifting, busy or attacking.
		if ((thisStateMachine.currentState == EnemyStateMachine.Etat.Shift)
		    || (thisStateMachine.currentState == EnemyStateMachine.Etat.Busy)
		    || (thisStateMachine.currentState == EnemyStateMachine.Etat.Attack)
		    ) {
			return;
		}
			if (other.tag == "weapon"){
			if (thisStateMachine.CanTakeWeapon) {
				// A worn-out weapon on the ground is ignored.
				if (other.GetComponent<WeaponOnTheGround>().WeaponLife <= 0) {
					return;
				}
				if (thisStateMachine.currentState == EnemyStateMachine.Etat.Dodge
					|| thisStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove
				    || thisStateMachine.currentState == EnemyStateMachine.Etat.Jump 
				    || thisStateMachine.JumpPhase !=0
				    || thisStateMachine.WeaponCarried !=0) {
					return;
				}
				if (thisStateMachine.IsIdle || thisStateMachine.IsWalking) {
					thisStateMachine.IsPickingUpWeapon = true;
					thisStateMachine.currentState = EnemyStateMachine.Etat.Busy;
					thisStateMachine.IsIdle = false;
					thisStateMachine.IsWalking = false;
					thisStateMachine.VitesseX = 0;
					thisStateMachine.VitesseY = 0;
					thisStateMachine.RigidBody.velocity = Vector2.zero;

					//récupérer le type de l'arme
					WeaponOnTheGround weaponOnTheGround = other.GetComponent<WeaponOnTheGround>();
					thisStateMachine.WeaponCarried = weaponOnTheGround.WeaponType;
					thisStateMachine.WeaponLife = weaponOnTheGround.WeaponLife;
					//et le détruire (au lieu d'appeler la fonction de suppression
					//qui aurait pour effet de détruire l'arme pour tous les joueurs
					Destroy(other.gameObject);
				}
			}
		}
	}
}
