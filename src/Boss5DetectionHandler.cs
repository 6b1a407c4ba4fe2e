using UnityEngine;

/// <summary>
/// Detection trigger for boss 5: picks which player the boss is attached to and switches it to
/// Attack when that player is in reach and the punch cooldown is over.
/// </summary>
public class Boss5DetectionHandler : MonoBehaviour {
	Boss5StateMachine boss5;
	PlayableChar player1;
	PlayableChar player2;
	GlobalDataManager globalDataManager;

	// Use this for initialization
	public virtual void Start () {
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		boss5 = transform.parent.GetComponentInChildren<Boss5StateMachine>();

		// Player 2 is looked up only in two-player saves, so player2 stays null in single-player
		// and every check against it must tolerate null.
		player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (globalDataManager.currentSaveData.Nb_players == 2)
			player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Once player 1 is game over, player 2 takes the player1 slot and player2 is cleared, so
		// the detection keeps working with one survivor.
		if (player1.GameOver && player2 != null) {
			player1 = player2;
			player2 = null;
		}
	}

	/// <summary>
	/// Runs every physics step while a collider stays in the trigger; it leaves early in any state
	/// where starting a punch would cut into another action.
	/// </summary>
	public virtual void OnTriggerStay2D(Collider2D other) {
		if (boss5.IsPaused)
			return;

		// sauf etat spéciaux
		if (boss5.currentState == EnemyStateMachine.Etat.Busy)
			return;
		if (boss5.currentState == EnemyStateMachine.Etat.MoveBack)
			return;

		if (boss5.currentState == EnemyStateMachine.Etat.Attack)
			return;
		if (boss5.currentState == EnemyStateMachine.Etat.SpecialMove)
			return;

		// variable pour savoir si on peut pas lancer l'attaque
		bool playerColliding = false;

		// si un player avait déjà été trouvé
		if (boss5.AttachedPlayer != null) {
			// The currently attached player is tested first, so the boss sticks to its target and
			// only switches when the other player is the one in reach.
			if (boss5.AttachedPlayer == player1) {
				// vérification du collider
				playerColliding = CheckCollisionWithPlayer(player1, other);
				// si le joueur avec le trigger n'est pas en collision
				if(!playerColliding && globalDataManager.currentSaveData.Nb_players == 2) {
					// tester avec le joueur 2
					playerColliding = CheckCollisionWithPlayer(player2, other);
					// si il est en colision, on change l'attached player
					if(playerColliding) {
						boss5.AttachedPlayer = player2;
					}
				}
			}
			else{
				// on fait pareil mais avec le player en premier
				if (globalDataManager.currentSaveData.Nb_players == 2) {
					// Player 2 is tested before player 1 here; when player 2 is in reach the
					// attached player is not reassigned in this branch.
					playerColliding = CheckCollisionWithPlayer(player2, other);
					if(!playerColliding) {
						playerColliding = CheckCollisionWithPlayer(player1, other);
						if(playerColliding) {
							boss5.AttachedPlayer = player1;
						}
					}
				}
			}
		}
		else { // aucun player n'a déjà été trouvé
			// vérification du collider
			if (globalDataManager.currentSaveData.Nb_players == 2) {
				// With no attached player and two players, player 2 is tested before player 1.
				playerColliding = CheckCollisionWithPlayer(player2, other);
				if(!playerColliding) {
					playerColliding = CheckCollisionWithPlayer(player1, other);
					if(playerColliding) {
						boss5.AttachedPlayer = player1;
					}
				}
			}
			else {
				playerColliding = CheckCollisionWithPlayer(player1, other);
				if(playerColliding) {
					boss5.AttachedPlayer = player1;
				}
			}
		}

		// si conditions sont les bonnes, on lance l'attaque
		if (boss5.TimerSlashCD <= 0 && boss5.AttachedPlayer != null && playerColliding && boss5.AttachedPlayer.IsControllable) { // it is a player
			// Leaving TurnAroundPlayer through an attack must release the shared static flag, or
			// other enemies would keep seeing an enemy as turning around.
			if (boss5.currentState == EnemyStateMachine.Etat.TurnAroundPlayer){
					EnemyStateMachine.AnEnemyTurningAround = false;
			}

			boss5.ReinitPhase();
			Debug.Log("lance l'attaque");
			boss5.currentState = EnemyStateMachine.Etat.Attack;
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
		if (!player.GroundTrigger.IsTouching(boss5.GroundTrigger))
			return false;

		// il ne faut pas que l'hitbox du joueur et ca detection se touche
		if (player.GetComponent<BoxCollider2D>().IsTouching(boss5.GetComponent<BoxCollider2D>()))
			return false;

		// check if same layer - version hard tricking/speedunderer
		if (player.Wrapper.layer != boss5.Wrapper.layer) { // si les layers sont les mêmes alors c'est bon
			// Different layers pass only for the pair player 12 / boss 11; every other mismatch is
			// rejected.
			if(player.Wrapper.layer != 12 || boss5.Wrapper.layer != 11) { // si pas dans ce cas
				return false; // alors on return false, borne supérieur ne peut jamais attaquer borne inférieur
			}
		}

		return true;
	}


}
