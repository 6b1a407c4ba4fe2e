using UnityEngine;

/// <summary>
/// Parry hitbox: a player attack touching it while the parry is active turns the parry into a
/// counter attack.
/// </summary>
public class Boss5ParryTrigger : MonoBehaviour {
	Boss5StateMachine boss5;

	virtual public void Start () {
		boss5 = GetComponentInParent<Boss5StateMachine>();
	}

	virtual public void OnTriggerStay2D(Collider2D other) {
		// IsPerformingParry is cleared right after, so one parry yields a single counter attack
		// even if the overlap lasts several frames.
		if (!boss5.IsPerformingParry)
			return;

		if (other.tag != "playerHit")
			return;

		boss5.IsPerformingCounterAttack = true;
		boss5.IsPerformingParry = false;
	}

	/// <summary>
	/// Same checks as in the detection handler, but with no null check on player, so the caller
	/// must pass an existing player.
	/// </summary>
	private bool CheckCollisionWithPlayer(PlayableChar player, Collider2D collider) {
		// si c'est le bon collider
		if (collider != player.GetComponent<BoxCollider2D>())
			return false;

		// l'origine du détecteur est sur le sol
		if (!player.GroundTrigger.IsTouching(boss5.GroundTrigger))
			return false;

		// il ne faut pas que l'hitbox du joueur et ca detection se touche
		if (player.GetComponent<BoxCollider2D>().IsTouching(boss5.GetComponent<BoxCollider2D>()))
			return false;

		// check if same layer - version hard tricking/speedunderer
		if (player.Wrapper.layer != boss5.Wrapper.layer) { // si les layers sont les mêmes alors c'est bon
			if(player.Wrapper.layer != 12 || boss5.Wrapper.layer != 11) { // si pas dans ce cas
				return false; // alors on return false, borne supérieur ne peut jamais attaquer borne inférieur
			}
		}

		return true;
	}
}
