using UnityEngine;

public class EnemyDetectionHandler : MonoBehaviour {

	#region privates
	protected EnemyStateMachine thisEnemyStateMachine;

	private PlayableChar player1;
	private PlayableChar player2;
	#endregion

	private GlobalDataManager globalDataManager;
	
	// Use this for initialization
	public virtual void Start () {
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		thisEnemyStateMachine = GameObject.Find(transform.parent.name+"/animator").GetComponent<EnemyStateMachine>();
		player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (globalDataManager.currentSaveData.Nb_players == 2) {
			player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// When player 1 is out, player 2 takes the player1 slot so later checks use the surviving
		// player.
		if (player1.GameOver && player2 != null) {
			player1 = player2;
			player2 = null;
		}
	}

	public virtual void OnTriggerStay2D(Collider2D other) {
		if (thisEnemyStateMachine.IsPaused) {
			return;
		}
		// Contact never triggers an attack while busy, retreating, already attacking or in a
		// special move.
		if ((thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.Busy)
			|| (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.MoveBack)
			|| (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.Attack)
			|| (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove)
		    ) {
			return;
		}
		if (thisEnemyStateMachine.AttachedPlayer == null) {
			return;
		}

		// A contact with the non-attached player re-attaches the enemy to that player.
		bool collided = false;
		if (thisEnemyStateMachine.AttachedPlayer == player1) {
			//on vérifie que la collision détectée concerne le joueur attaché
			collided = CheckCollisionWithPlayer (player1, other);
			//si ce n'est pas le cas, on vérifie que la collision ne concerne pas l'autre joueur
			if ( (! collided) ) {
				//on ne teste que si il y a deux joueurs
				if (globalDataManager.currentSaveData.Nb_players == 2) {
					//si c'est le cas, on vérif
					collided = CheckCollisionWithPlayer (player2, other);
					//si il y a eu collision avec l'autre joueur
					if (collided) {
						//on attache l'autre joueur à l'enemy
						thisEnemyStateMachine.AttachedPlayer = player2;
					}
				}
			}
		} else if (globalDataManager.currentSaveData.Nb_players == 2) {
			//on vérifie que la collision détectée concerne le joueur attaché
			collided = CheckCollisionWithPlayer (player2, other);
			//si ce n'est pas le cas, on vérifie que la collision ne concerne pas l'autre joueur
			if (! collided ){
				collided = CheckCollisionWithPlayer (player1, other);
				//si il y a eu collision avec l'autre joueur
				if (collided) {
					//on attache l'autre joueur à l'enemy
					thisEnemyStateMachine.AttachedPlayer = player1;
				}
			}
		}


		if (thisEnemyStateMachine.AttachedPlayer != null) {	
			// The attack only starts if the player is controllable, i.e. not already stunned or
			// falling.
			if (collided && thisEnemyStateMachine.AttachedPlayer.IsControllable) {
				if (thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.TurnAroundPlayer) {
					// Releases the shared turning-around flag so another enemy can take it.
					EnemyStateMachine.AnEnemyTurningAround = false;
				}
				thisEnemyStateMachine.ReinitPhase();
				thisEnemyStateMachine.currentState = EnemyStateMachine.Etat.Attack;
			}
		}
	}

	/// <summary>
	/// True only for the player's body collider with shared ground contact, no body overlap, and
	/// the same layer or the player on 12 with the enemy on 11.
	/// </summary>
	private bool CheckCollisionWithPlayer(PlayableChar player, Collider2D collider){
		if (player == null) {
			return false;
		}
		if (collider != player.GetComponent<BoxCollider2D>()) { // si la collision ne concerne pas le joueur, on sort. 
			return false;
		}
		if ( ! player.GroundTrigger.IsTouching( thisEnemyStateMachine.GroundTrigger)) { // si la collision de concerne pas le bas du corps, on sort.
			return false;
		}
		if( (player.GetComponent<BoxCollider2D>().IsTouching (thisEnemyStateMachine.GetComponent<BoxCollider2D>()) ) ) { // on sort si le joueur est en contact avec mon collider
			return false;
		}
		if (player.Wrapper.layer != thisEnemyStateMachine.Wrapper.layer ) {
			//dans une is head on est sur le layer 12
			//mais pour une attaque sautée on est sur le layer 11
			//du coup on regarde si on est bien dans le 2 cas
			if (player.Wrapper.layer == 12 && thisEnemyStateMachine.Wrapper.layer == 11 ) {
				//si ouais, on renvoie collision kel kel
				return true;
			}
			//on sort s'il attaque pas a la meme hauteur
			return false;
		}
		return true;
	}



}
