/*
 * Turns the boss's incoming trigger contacts into damage, knockdowns and hit effects.
 * OnTriggerEnter2D sorts each contact as a thrown weapon or a melee trigger from player1 or
 * player2, then hands melee hits to playerHit. playerHit applies damage and picks a hit, fall or
 * delayed fall reaction on the shared EnemyStateMachine. It spawns impact sprites and records
 * which player landed a killing blow. A delayed fall is completed by MakeItFall or
 * MakeItFallFromAir, run through Invoke after 0.1 s; the busy flag blocks further melee reactions
 * until then.
 */
using UnityEngine;

public class Boss6TriggerHandler : MonoBehaviour
{
	public GameObject impactHit;
	public GameObject impactFall;
	protected EnemyStateMachine thisEnemyStateMachine;
	protected PlayableChar player1;
	protected PlayableChar player2;
	private HeadSpriteManager headSpriteManager;
	private GlobalDataManager globalDataManager;
	private SoundFXManager soundFXManager;
	protected Collider2D otherCollider;
	/// <summary>
	/// Extra damage added to a melee hit: 5 when the contact was the player's WeaponTrigger,
	/// otherwise 0; set before each call to playerHit.
	/// </summary>
	private int weaponDamageBonus;
	/// <summary>
	/// True between starting a delayed fall and the Invoke that completes it, so melee hits in that
	/// window skip the damage and reaction block.
	/// </summary>
	private bool busy;
	/// <summary>
	/// Offset of the player trigger that hit, kept so the impact sprites spawn where that trigger
	/// sits.
	/// </summary>
	private Vector2 otherOffset;
	
	
	private void Start()
	{
		soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ();
		thisEnemyStateMachine = this.GetComponent<EnemyStateMachine>();
		player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (globalDataManager.currentSaveData.Nb_players == 2){
			player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
		}
		headSpriteManager = thisEnemyStateMachine.GetComponentInChildren<HeadSpriteManager>();
	}
	
	/// <summary>
	/// Once player1 is game over in a two-player game, player2 is moved into the player1 slot and
	/// player2 becomes null, so later contacts are only matched against the surviving player.
	/// </summary>
	private void Update()
	{
		if(player1.GameOver&&player2!=null){
			player1 = player2;
			player2 = null;
		}
	}

	private void OnTriggerEnter2D (Collider2D other)
	{
		// Stored before the pause check, so it holds the latest contact even while the boss is
		// paused.
		otherCollider = other;
		if (thisEnemyStateMachine==null|| thisEnemyStateMachine.IsPaused) {
			return;
		}

		// A thrown weapon only knocks the boss down if the boss is not already falling and the
		// collider on the weapon's second child touches the boss's ground trigger; its damage is
		// the weapon's Attack, and the boss's facing comes from the sign of tombeX.
		if (other.tag == "playerWeaponThrown") {
			if (
				!thisEnemyStateMachine.IsFalling &&
				!thisEnemyStateMachine.IsFallingFromAir &&
			    other.transform.parent.GetChild (1).GetComponent<BoxCollider2D> ().IsTouching (thisEnemyStateMachine.GroundTrigger)) {
				if (soundFXManager != null) {
					soundFXManager.PlayKnockDownHurts(0);
				}
				WeaponOnTheGround w = other.transform.parent.GetComponent<WeaponOnTheGround>();
				thisEnemyStateMachine.Life -= w.Attack;
				thisEnemyStateMachine.PositionRight = w.tombeX<0;
				thisEnemyStateMachine.IsFalling=true;
			}
		} else if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger) {
			// A weapon swing adds 5 on top of the player's Attack; punches and kicks add nothing.
			if (other == player1.WeaponTrigger) {
				weaponDamageBonus = 5;
			} else {
				weaponDamageBonus = 0;
			}
			if (player1.IsControllable) {
				otherOffset = other.offset;
				this.playerHit (player1);
			}
		} else if (globalDataManager.currentSaveData.Nb_players == 2 && player2 != null) {
			// The player2 triggers are only tested when the game has two players and player2 has
			// not been moved into the player1 slot by Update.
			if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger) {
				if (other == player2.WeaponTrigger) {
					weaponDamageBonus = 5;
				} else {
					weaponDamageBonus = 0;
				}
				if (player2.IsControllable) {
					otherOffset = other.offset;
					this.playerHit (player2);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies one melee hit unless the boss is Invincible. Damage and the reaction run only when
	/// the boss is not busy, not already falling, and the player's ground trigger touches the
	/// boss's, meaning both stand on the same depth. The kill credit check at the end runs whether
	/// or not damage was applied.
	/// </summary>
	private void playerHit(PlayableChar player){
		if(GetComponent<Boss6StateMachine> ().Invincible){
			return;
		}
		
		if (!busy && !thisEnemyStateMachine.IsFalling && 
		    !thisEnemyStateMachine.IsFallingFromAir && 
		    player.GroundTrigger.IsTouching (thisEnemyStateMachine.GroundTrigger)) {

			player.CanCombo = true;
			
			EnemiesToPlayersLinker enemiesLinker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
			enemiesLinker.SetEnemyActif(thisEnemyStateMachine, player);
			
			thisEnemyStateMachine.IsControllable = false;
			int thisAttack = player.Attack;

			player.Combo ++;
			player.Score += 5;
			// Fury scales only the base attack, not the weapon bonus: with Attack 10, a 1.5
			// modifier and a weapon hit, 10 becomes 15, and 15 + 5 = 20 life is removed.
			if (player.FuryActivated) {
				thisAttack = (int)Mathf.Round(thisAttack*player.furyAttackDamageModifier);
			}

			thisEnemyStateMachine.Life -= (thisAttack+weaponDamageBonus);

			// Weapon durability drops by one only for weapon hits made on the ground (JumpPhase
			// 0).
			if (weaponDamageBonus != 0 && player.JumpPhase==0) {
				player.WeaponLife -= 1;
			}
			// Adds three times the damage the player took while charging; 4 damage taken gives 12
			// extra.
			if (player.damagesTakenDuringCharge>0){
				thisEnemyStateMachine.Life-= player.damagesTakenDuringCharge * 3;
				Debug.Log(player.damagesTakenDuringCharge * 3 + " degats bonus");
			}
			
			thisEnemyStateMachine.PositionRight = !player.PositionRight;
			
			// The comparison evaluates as (scale.x < 0) == PositionRight; after a Flip the sign of
			// the wrapper's scale no longer matches PositionRight.
			if (thisEnemyStateMachine.Wrapper.transform.localScale.x < 0 == thisEnemyStateMachine.PositionRight) {
				thisEnemyStateMachine.Flip ();
			}

			// With a nonzero Constitution, base damage accumulates in a buffer whose timer
			// restarts on every hit. With Constitution 30 and hits of 12, the buffer goes 12, 24,
			// 36, and only the third hit exceeds 30, knocks the boss down and empties the buffer.
			if(thisEnemyStateMachine.Constitution!=0){
				thisEnemyStateMachine.damagesBuffer += thisAttack;
				thisEnemyStateMachine.resetDamagesBufferTimer(thisEnemyStateMachine.damagesBufferDuration);
				if(thisEnemyStateMachine.damagesBuffer > thisEnemyStateMachine.Constitution){
					thisEnemyStateMachine.IsFallingFromAir = true;
					thisEnemyStateMachine.damagesBuffer =0;
				}else {
					thisEnemyStateMachine.IsFallingFromAir = false;
					thisEnemyStateMachine.IsHit = true;
				}
			}else if(player.IsAttackingKnockDown){
				// A knockdown attack made in the air drops the boss at once. A toss or a grounded
				// knockdown first forces the hit sprite and hides the hurt box and the weapon
				// sprite, then falls after 0.1 s.
				if(player.JumpPhase!=0){
					MakeItFallFromAir();
				}else if(player.IsAttackingToss){
					thisEnemyStateMachine.HurtBoxTrigger.enabled = false;
					if(thisEnemyStateMachine.WeaponTrigger!= null){
						thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = false;
					}
					busy = true;
					Invoke ("MakeItFall", 0.1f);
					thisEnemyStateMachine.ForceHitSprite();
					if(headSpriteManager!=null){
						headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
						headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
					}
				}else{
					thisEnemyStateMachine.HurtBoxTrigger.enabled = false;
					if(thisEnemyStateMachine.WeaponTrigger!= null){
						thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = false;
					}
					busy = true;
					Invoke("MakeItFallFromAir",0.1f);
					thisEnemyStateMachine.ForceHitSprite();
					if(headSpriteManager!=null){
						headSpriteManager.forcePosition = headSpriteManager.hitHeadPosition;
						headSpriteManager.forceHead = headSpriteManager.hitHeadIndex;
					}
				}
			}else{
				// A normal hit pushes the boss along x at a quarter of the configured speed scaled
				// by the frame time: to negative x when the player's PositionRight is true,
				// positive otherwise.
				thisEnemyStateMachine.IsHit = true;
				if (player.PositionRight) {
					thisEnemyStateMachine.RigidBody.velocity = new Vector2 (-Time.deltaTime * Lib.Config.speed / 4, 0);
				} else {
					thisEnemyStateMachine.RigidBody.velocity = new Vector2 (Time.deltaTime * Lib.Config.speed / 4, 0);
				}
			}

			
			// The spark and normal hurt sound play for a hit reaction; otherwise the fall effect
			// and sound play only if the boss is now falling. soundFXManager is fetched again if
			// Start left it null.
			if (impactHit != null && thisEnemyStateMachine.IsHit) {
				if (soundFXManager == null) {
					soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
				}
				this.InstantiateImpactHit(player);
				soundFXManager.PlayNormalHurt(0);
			}else if(impactFall != null){
				if(thisEnemyStateMachine.IsFalling ||thisEnemyStateMachine.IsFallingFromAir  ){
					if (soundFXManager == null) {
						soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
					}
					this.InstantiateImpactFall(player);
					soundFXManager.PlayKnockDownHurts(0);
				}
			}
		}
		
		// A killing blow from the player held in the player1 slot sets p1KilledMe; any other
		// player sets p2KilledMe.
		if (thisEnemyStateMachine.Life <= 0) {
			if(player==player1){
				thisEnemyStateMachine.p1KilledMe = true;
			}else{
				thisEnemyStateMachine.p2KilledMe = true;
			}
		}
	}

	/// <summary>
	/// The effect spawns at the player's wrapper position plus the trigger offset multiplied by the
	/// wrapper's scale, so it mirrors with the player's facing, 0.2 below the player's z and on the
	/// boss's sorting order.
	/// </summary>
	protected void InstantiateImpactFall(PlayableChar player ){
		float posX = player.WrapperPosition.x + otherOffset.x*player.Wrapper.transform.localScale.x;
		float posY = player.WrapperPosition.y + otherOffset.y*player.Wrapper.transform.localScale.y;
		GameObject blood = (GameObject)Instantiate(impactFall,new Vector3(posX,posY,(player.WrapperPosition.z - 0.2f)),new Quaternion());
		blood.GetComponent<SpriteRenderer>().sortingOrder = thisEnemyStateMachine.CharRenderer.sortingOrder;
	}

	protected void InstantiateImpactHit(PlayableChar player ){
		float posX = player.WrapperPosition.x + otherOffset.x*player.Wrapper.transform.localScale.x;
		float posY = player.WrapperPosition.y + otherOffset.y*player.Wrapper.transform.localScale.y;
		GameObject spark = (GameObject)Instantiate(impactHit,new Vector3(posX,posY, (player.WrapperPosition.z - 0.2f)),new Quaternion());
		spark.GetComponent<SpriteRenderer>().sortingOrder = thisEnemyStateMachine.CharRenderer.sortingOrder;
	}

	/// <summary>
	/// Completes a delayed ground fall: it clears busy, drops the forced sprite, starts the fall,
	/// and restores the hurt box and the weapon sprite hidden in playerHit.
	/// </summary>
	public void MakeItFall(){
		busy =false;
		thisEnemyStateMachine.RemoveForceSprite();
		thisEnemyStateMachine.IsFalling = true;
		thisEnemyStateMachine.HurtBoxTrigger.enabled =true;
		if(thisEnemyStateMachine.WeaponTrigger!= null){
			thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = true;
		}
		CancelInvoke("MakeItFall");
	}

	/// <summary>
	/// Does the same as MakeItFall but sets IsFallingFromAir; playerHit also calls it directly for
	/// airborne knockdowns.
	/// </summary>
	public void MakeItFallFromAir(){
		busy =false;
		thisEnemyStateMachine.RemoveForceSprite();
		thisEnemyStateMachine.IsFallingFromAir = true;
		thisEnemyStateMachine.HurtBoxTrigger.enabled =true;
		if(thisEnemyStateMachine.WeaponTrigger!= null){
			thisEnemyStateMachine.WeaponTrigger.GetComponent<SpriteRenderer>().enabled = true;
		}
		CancelInvoke("MakeItFallFromAir");
	}

	private Collider2D findCollider2DByName(Collider2D[] tCollider,string nom){
		int i = 0;
		Collider2D result = null;
		do{
			if(tCollider[i].name == nom){
				result = tCollider[i];
			}
			i++;
		}while(result == null && i<tCollider.Length);
		return result;
	}
}
