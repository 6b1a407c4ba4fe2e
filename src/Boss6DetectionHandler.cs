using UnityEngine;

/// <summary>
/// Boss 6 detection: while dashing it only flags a kick; otherwise it picks a target and starts
/// Attack like boss 5, without a cooldown.
/// </summary>
public class Boss6DetectionHandler : MonoBehaviour {
	Boss6StateMachine thisEnemyStateMachine;

	PlayableChar player1;
	PlayableChar player2;
	GlobalDataManager globalDataManager;

	virtual public void Start() {
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

		// Finds the animator by path under the parent's name, so the parent name must be unique in
		// the scene.
		thisEnemyStateMachine = GameObject.Find(transform.parent.name + "/animator").GetComponent<Boss6StateMachine>();

		player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (globalDataManager.currentSaveData.Nb_players == 2)
			player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
	}

	virtual public void Update() {
		// Once player 1 is game over, player 2 is moved into the player1 slot so detection keeps
		// following the remaining player.
		if (player1.GameOver && player2 != null) {
			player1 = player2;
			player2 = null;
		}
	}

	virtual public void OnTriggerStay2D(Collider2D other) {
		if (thisEnemyStateMachine.IsPaused)
			return;

		// sauf etat spéciaux
		if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.Busy)
			return;
		if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.MoveBack)
			return;

		if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.Attack)
			return;

		// Unlike boss 5, nothing happens until a player is already attached.
		if (thisEnemyStateMachine.AttachedPlayer == null)
			return;

		// on regarde si l'ennemi n'était pas en dash car on change le comportement du trigger
		if (thisEnemyStateMachine.DashState != 0) {

			// on regarde si l'player est en collision avec le trigger coup de pied
			if (other == thisEnemyStateMachine.AttachedPlayer.GetComponent<BoxCollider2D>()) {
				// player touché comme trigger
				thisEnemyStateMachine.IsKicking = true;
			}
			return;
		}

		// petite couerette pour éviter une action de kick à contre sens
		if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove)
			return;

		// variable pour savoir si on peut pas lancer l'attaque
		bool playerColliding = false;

		
		// si un player avait déjà été trouvé
		if (thisEnemyStateMachine.AttachedPlayer == player1) {
			// vérification du collider
			playerColliding = CheckCollisionWithPlayer(player1, other);

			// si le joueur avec le trigger n'est pas en collision
			if(!playerColliding && globalDataManager.currentSaveData.Nb_players == 2) {
				// tester avec le joueur 2
				playerColliding = CheckCollisionWithPlayer(player2, other);
				// si il est en colision, on change l'attached player
				if(playerColliding) {
					thisEnemyStateMachine.AttachedPlayer = player2;
				}
			}
		}
		else {
			// on fait pareil mais avec le player en premier
			if (globalDataManager.currentSaveData.Nb_players == 2) {
				// Player 2 is tested first; in single-player nothing is tested, so an attached
				// player other than player1 never attacks.
				playerColliding = CheckCollisionWithPlayer(player2, other);
				if(!playerColliding) {
					playerColliding = CheckCollisionWithPlayer(player1, other);
					if(playerColliding) {
						thisEnemyStateMachine.AttachedPlayer = player1;
					}
				}
			}
		}

		// si conditions sont les bonnes, on lance l'attaque
		if (thisEnemyStateMachine.DashState == 0 && thisEnemyStateMachine.AttachedPlayer != null && playerColliding && thisEnemyStateMachine.AttachedPlayer.IsControllable) { // it is a player
			// changer valeurs statiques pour être sûr que le boss tourne pas dans le vent
			if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.TurnAroundPlayer){
					// Clears the shared turning flag so other enemies are not left waiting on this
					// boss.
					EnemyStateMachine.AnEnemyTurningAround = false;
			}

			thisEnemyStateMachine.ReinitPhase();
			thisEnemyStateMachine.currentState = EnemyStateMachine.Etat.Attack;
		}
	}

	// fonction permettant de vérifier si le joueur est en contact avec le boss pour la detection
	private bool CheckCollisionWithPlayer(PlayableChar player, Collider2D collider) {
		if (player == null)
			return false;

		// si c'est le bon collider
		if (collider != player.GetComponent<BoxCollider2D>())
			return false;

		// l'origine du détecteur est sur le sol
		if (!player.GroundTrigger.IsTouching(thisEnemyStateMachine.GroundTrigger))
			return false;

		// il ne faut pas que l'hitbox du joueur et ca detection se touche
		if (player.GetComponent<BoxCollider2D>().IsTouching(thisEnemyStateMachine.GetComponent<BoxCollider2D>()))
			return false;

		// check if same layer - version hard tricking/speedunderer
		if (player.Wrapper.layer != thisEnemyStateMachine.Wrapper.layer) { // si les layers sont les mêmes alors c'est bon
			// Different layers pass only for player layer 12 with boss layer 11.
			if(player.Wrapper.layer != 12 || thisEnemyStateMachine.Wrapper.layer != 11) { // si pas dans ce cas
				return false; // alors on return false, borne supérieur ne peut jamais attaquer borne inférieur
			}
		}

		return true;
	}
}
