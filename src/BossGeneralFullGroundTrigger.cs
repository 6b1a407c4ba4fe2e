using UnityEngine;

/// <summary>
/// Keeps the General boss's BlockedLeft and BlockedRight flags in step with contacts against
/// wall-tagged triggers, and ends a slide that reaches a wall.
/// </summary>
public class BossGeneralFullGroundTrigger : MonoBehaviour {
	private BossGeneralStateMachine bossGeneral;

	void Awake(){
		// The state machine is searched for among the children of this object's parent.
		bossGeneral = transform.parent.GetComponentInChildren<BossGeneralStateMachine> ();
	}
	
	/// <summary>
	/// Exits clear the blocked flags even while the boss is paused, whereas stays and enters are
	/// ignored then.
	/// </summary>
	public void OnTriggerExit2D (Collider2D other) {
		
		if (other.tag == "wallLeft") {
			bossGeneral.BlockedLeft =false;
			
		} else if (other.tag == "wallRight") {
			bossGeneral.BlockedRight =false;
		}
	}
	
	
	
	public void OnTriggerStay2D (Collider2D other) {
		
		if (bossGeneral.IsPaused) {
			return;
		}
		
		if (other.tag == "wallLeft") {
			bossGeneral.BlockedLeft =true;
			if(bossGeneral.Glissade){
				resetGlissade();
			}
		} else if (other.tag == "wallRight") {
			bossGeneral.BlockedRight =true;
			if(bossGeneral.Glissade){
				resetGlissade();
			}
		}
	}
	
	/// <summary>
	/// Plays the slide recovery and resets the slide attack flags, the kick trigger and frozen
	/// position; glissadeTimer restarts from glissadeCD.
	/// </summary>
	private void resetGlissade(){
		bossGeneral.CharAnimator.Play("glissade_3recover");
		bossGeneral.KickTrigger.enabled = false;
		bossGeneral.IsAttackingKnockDown = false;
		bossGeneral.AttackTurnPlayer = false;
		bossGeneral.Glissade = false;
		bossGeneral.glissadeTimer = bossGeneral.glissadeCD;
		bossGeneral.PositionFrozen = false;
	}
	
	public void OnTriggerEnter2D (Collider2D other) {
		
		if (bossGeneral.IsPaused) {
			return;
		}
		
		if (other.tag == "wallLeft") {
			bossGeneral.BlockedLeft =true;
		} else if (other.tag == "wallRight") {
			bossGeneral.BlockedRight = true;
		}
	}
	
}
