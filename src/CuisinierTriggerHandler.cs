/*
 * Applies a player's hit to this enemy only when their ground triggers touch. It links the enemy
 * to that player, subtracts damage, counts the combo and turns the enemy to face the player. It
 * then chooses between knockdown, hit-stun or no reaction. During the lariat only an airborne
 * attack knocks the enemy down, and other hits damage it without interrupting. Impact effects and
 * sounds follow, and the killer is recorded once Life reaches zero or below.
 */
using UnityEngine;

public class CuisinierTriggerHandler : EnemyTriggerHandler {

	protected override	void playerHit (PlayableChar player) {
		if (player.GroundTrigger.IsTouching (thisEnemyStateMachine.GroundTrigger)) {
			player.CanCombo = true;
			EnemiesToPlayersLinker enemiesToPlayersLinker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
			enemiesToPlayersLinker.SetEnemyActif (thisEnemyStateMachine, player);
			if (thisEnemyStateMachine.IsActif) {
				enemiesToPlayersLinker.ActifSwapWithPosition4 (thisEnemyStateMachine);
			}
			int playerDamage = player.Attack;
			if (player.FuryActivated) {
				// Fury scales and rounds the attack: attack 10 with modifier 1.5 gives 15.
				playerDamage = (int) Mathf.Round (playerDamage * player.furyAttackDamageModifier);
			}
			thisEnemyStateMachine.Life -= (playerDamage + weaponDamageBonus);
			// Weapon wear applies only to ground attacks that carry a weapon bonus.
			if ((weaponDamageBonus != 0) && (player.JumpPhase == 0)) {
				player.WeaponLife--;
			}
			player.Combo++;
			// Damage the player took while charging comes back tripled: 4 taken gives 12 extra.
			if (player.damagesTakenDuringCharge > 0) {
				thisEnemyStateMachine.Life -= player.damagesTakenDuringCharge*3;
				Debug.Log(player.damagesTakenDuringCharge*3+" degats bonus");
			}
			thisEnemyStateMachine.PositionRight = !player.PositionRight;
			if ((thisEnemyStateMachine.Wrapper.transform.localScale.x < 0 ) != thisEnemyStateMachine.PositionRight) {
				thisEnemyStateMachine.Flip ();
			}

			bool knockDown = false;
			if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove) {
				if ((player.JumpPhase != 0) && (player.Hauteur > 0)) {
					knockDown = true;
				}
			} else {
				if (player.IsAttackingKnockDown) { 
					knockDown = true;
				}
			}

			if (knockDown) {
				thisEnemyStateMachine.IsControllable = false;
				thisEnemyStateMachine.IsFalling = true;
			} else if (thisEnemyStateMachine.currentState != EnemyStateMachine.Etat.SpecialMove){
				thisEnemyStateMachine.IsControllable = false;
				thisEnemyStateMachine.IsHit = true;
				// Hit-stun pushes the enemy away from the player's side, scaled by deltaTime.
				if (player.SmallGroundTrigger.transform.position.x > thisEnemyStateMachine.SmallGroundTrigger.transform.position.x) { 
					thisEnemyStateMachine.RigidBody.velocity = new Vector2 (-Time.deltaTime * Lib.Config.speed/4, 0);
				} else {
					thisEnemyStateMachine.RigidBody.velocity = new Vector2 ( Time.deltaTime * Lib.Config.speed/4, 0);
				}
			}

			if (impactHit != null && thisEnemyStateMachine.IsHit) {
				if (soundFXManager == null) {
					soundFXManager = GetComponentInChildren<AbstractAudio> ().soundFxManager;
				}
				InstantiateImpactHit (player);
				soundFXManager.PlayNormalHurt (0);
			} else if (impactFall != null) {
				if (thisEnemyStateMachine.IsFalling || thisEnemyStateMachine.IsFallingFromAir) {
					if (soundFXManager == null) {
						soundFXManager = GetComponentInChildren<AbstractAudio> ().soundFxManager;
					}
					InstantiateImpactFall (player);
					soundFXManager.PlayKnockDownHurts (0);
				}
			}
		}
		// This runs outside the ground-touch block, and any player other than player1 is credited
		// as player 2.
		if (thisEnemyStateMachine.Life <= 0) {
			if (player == player1) {
				thisEnemyStateMachine.p1KilledMe = true;
			} else {
				thisEnemyStateMachine.p2KilledMe = true;
			}
		}
	}

}
