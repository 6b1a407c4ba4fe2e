using UnityEngine;

/// <summary>
/// Chooses the General boss's next attack while a player stays inside its detection trigger. Start
/// finds the boss and the players, and Update moves player2 into the player1 slot after player1's
/// game over. OnTriggerStay2D checks the attached player first, retargets to the other player if
/// only that one qualifies, then sets the boss's state and move flags.
/// </summary>
public class BossGeneralDetectionHandler : MonoBehaviour {
	private BossGeneralStateMachine boss;
	private PlayableChar player1;
	private PlayableChar player2;
	private GlobalDataManager globalDataManager;
	
	// Use this for initialization
	public virtual void Start () {
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ();
		boss = GameObject.Find(transform.parent.name +"/animator").GetComponent<BossGeneralStateMachine>();
		player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (globalDataManager.currentSaveData.Nb_players == 2){
			player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
		}
	}
	
	public virtual void Update () {
		if(player1.GameOver&&player2!=null){
			player1 = player2;
			player2 = null;
		}
	}
	
	public virtual void OnTriggerStay2D (Collider2D other) {
		
		if (boss.IsPaused) {
			return;
		}
		// Busy, moving back, attacking and special-move states keep the current action from being
		// replaced.
		if(boss.currentState == EnemyStateMachine.Etat.Busy){
			return;
		}
		if(boss.currentState == EnemyStateMachine.Etat.MoveBack){
			return;
		}
		if(boss.currentState == EnemyStateMachine.Etat.Attack){
			return;
		}
		if(boss.currentState == EnemyStateMachine.Etat.SpecialMove){
			return;
		}

		bool detected = false;
		
		// In a one-player game, detection only runs when AttachedPlayer is player1; with two
		// players, a null or player2 AttachedPlayer checks player2 first, then player1.
		if(boss.AttachedPlayer== player1){
			detected = CheckCollisionWithPlayer(player1,other);
			if(!detected && globalDataManager.currentSaveData.Nb_players == 2){
				detected = CheckCollisionWithPlayer(player2,other);
				if(detected){
					boss.AttachedPlayer = player2;
				}
			}
		}else if (globalDataManager.currentSaveData.Nb_players == 2){
			detected = CheckCollisionWithPlayer(player2,other);
			if(!detected){
				detected = CheckCollisionWithPlayer(player1,other);
				if(detected){
					boss.AttachedPlayer = player1;
				}
			}
		}
		if(boss.AttachedPlayer != null && detected && boss.AttachedPlayer.IsControllable){
			if(boss.currentState == EnemyStateMachine.Etat.TurnAroundPlayer){
				// AnEnemyTurningAround is static, so it is shared by all enemies, and is cleared
				// when this boss stops turning around a player.
				EnemyStateMachine.AnEnemyTurningAround =false;
			}
			boss.ReinitPhase();
			
			// The moves are tried in a fixed order: punch loop, charged kick, dodge, then a plain
			// attack. The punch loop runs 7 times with fury on and 5 otherwise.
			if(boss.CheckIfShouldStartPunchLoop()){ 
				boss.currentState = EnemyStateMachine.Etat.SpecialMove;
				boss.PunchLoop = boss.IsFuryOn?7:5;
				boss.IsPunching =true;
				Debug.Log ("punchLoop");
			}else if(boss.CheckIfShouldStartChargedKick()){ 
				boss.currentState = EnemyStateMachine.Etat.SpecialMove;
				boss.ChargedKick = true;
				Debug.Log ("chargedKick");
			}else if(boss.CheckIfShouldStartDodge()){ 
				boss.currentState = EnemyStateMachine.Etat.SpecialMove;
				boss.Dodge = true;
				Debug.Log ("dodge");
			}else{
				boss.currentState = EnemyStateMachine.Etat.Attack;
				boss.PunchLoop = 0;
				boss.IsPunching =true;
			}

		}
	}

	/// <summary>
	/// A player counts as in range only if the contact is that player's own BoxCollider2D and the
	/// two ground triggers touch. The body colliders must not touch. The wrapper layers must be
	/// equal, or be exactly 12 for the player and 11 for the boss.
	/// </summary>
	private bool CheckCollisionWithPlayer(PlayableChar player, Collider2D collider){
		if(player == null){
			return false;
		}
		if(collider != player.GetComponent<BoxCollider2D>()){
			return false;
		}
		if(!player.GroundTrigger.IsTouching(boss.GroundTrigger)){
			return false;
		}
		if(player.GetComponent<BoxCollider2D>().IsTouching(boss.GetComponent<BoxCollider2D>())){
			return false;
		} 
		if(player.Wrapper.layer!=boss.Wrapper.layer){
			if(player.Wrapper.layer != 12||boss.Wrapper.layer!=11){
				return false;
			}
		}
		return true;
	}
}
