using UnityEngine;

/// <summary>
/// Keeps the slide active and harmful while this state runs: knockdown kick on, turning the player,
/// boss invincible. Each unpaused frame it restates SpecialMove. It also scans every obstacle and
/// right-wall object for contact with the wrapper collider.
/// </summary>
public class BossGeneralGlissadeTriggerAdjustement : StateMachineBehaviour {
	
	private BossGeneralStateMachine enemy;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		enemy = animator.GetComponent<BossGeneralStateMachine>();
		enemy.IsAttackingKnockDown = true;
		enemy.AttackTurnPlayer = true;
		enemy.KickTrigger.enabled = true;
		enemy.Invincible = true;
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		if (enemy.IsPaused) {
			return;
		}
		enemy.currentState = EnemyStateMachine.Etat.SpecialMove;


		// Tag lookups run every frame. Touching any obstacle's BoxCollider2D or any right wall
		// plays the recovery, shuts the kick off, ends the slide and restarts glissadeTimer from
		// glissadeCD.
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("obstacle")) {

			BoxCollider2D coll = t.GetComponent<BoxCollider2D> ();

			if(enemy.WrapperCollider.IsTouching(coll)) {
				enemy.CharAnimator.Play("glissade_3recover");
				enemy.KickTrigger.enabled = false;
				enemy.IsAttackingKnockDown = false;
				enemy.AttackTurnPlayer = false;
				enemy.Glissade = false;
				enemy.glissadeTimer = enemy.glissadeCD;
				enemy.PositionFrozen = false;
			}
		}

		foreach (GameObject t in GameObject.FindGameObjectsWithTag("wallRight")) {
			
			Collider2D coll = t.GetComponent<Collider2D>();

			if(enemy.WrapperCollider.IsTouching(coll)) {
				enemy.CharAnimator.Play("glissade_3recover");
				enemy.KickTrigger.enabled = false;
				enemy.IsAttackingKnockDown = false;
				enemy.AttackTurnPlayer = false;
				enemy.Glissade = false;
				enemy.glissadeTimer = enemy.glissadeCD;
				enemy.PositionFrozen = false;
			}
		}
	}	
	
	/// <summary>
	/// Leaving the state always drops invincibility and the knockdown flags, whether or not the
	/// slide hit an obstacle.
	/// </summary>
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		enemy.IsAttackingKnockDown = false;
		enemy.AttackTurnPlayer = false;
		enemy.Invincible = false;
	}
	
}
