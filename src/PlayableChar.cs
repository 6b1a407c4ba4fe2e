/*
 * A player-controlled fighter reads its input each frame through the GlobalDataManager action sets
 * and turns it into charge attacks, double-tap dashes, jumps, walking, fury mode, weapon throws
 * and drops, and respawn requests. Most of its gameplay state is stored as CharAnimator
 * parameters, so the properties below read and write animator values that the animation states
 * also use. Update runs the input and timer logic and then base.Update. LateUpdate sets the
 * rigidbody velocity from DeterminePlayerSpeed before base.LateUpdate. OnTriggerEnter2D turns
 * contact with enemies, thrown weapons, meteors and shock waves into life loss, stun, falls or
 * absorbed damage, and spawns impact effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayableChar : Character {

	/// <summary>
	/// Shared by all players. While it is non-null, no player can start fury, external forces are
	/// ignored in DeterminePlayerSpeed, weapon throws and drops are blocked, and StopFury leaves
	/// the fury visuals on. Update sets it to the player who starts fury.
	/// </summary>
	public static PlayableChar FuryLaunched = null;

	/// <summary>
	/// While true, Update forces IsControllable off every frame, thrown weapons deal no life
	/// damage, and EndOfFall skips the base handling.
	/// </summary>
	public bool forceIncontrollable;

	/// <summary>
	/// Offset of the charge-level spark from the wrapper. Its x is mirrored by the facing
	/// direction.
	/// </summary>
	public Vector2 eclairPosModifier; 
	/// <summary>
	/// Local position given to the animator child while the player is grounded with the wrapper on
	/// layer 10.
	/// </summary>
	public Vector3 lvl10vector = new Vector3(0f, 0.42f, 0f);


	#region Player Properties
	/*
	 * All animators refer to the blendTree in Locomotion state.
	 * In each of the 12 states, there is this blendtree.
	 * These properties allow to modify a parameter in all states at the same time.
	 * It is useful for parameter that don't change through the whole animation like a dash for example.
	 * */
	private SoundManager soundManager;
	public GlobalDataManager globalDataManager;
	/// <summary>
	/// None of these properties has a backing field. Each value lives in a CharAnimator parameter,
	/// so writing one changes animator transitions directly, and CharAnimator must exist before any
	/// of them is used.
	/// </summary>
	public int DashState { get { return CharAnimator.GetInteger("dashState"); } set{ CharAnimator.SetInteger("dashState", value); } }
	public int Combo { get { return CharAnimator.GetInteger("combo"); } set{ CharAnimator.SetInteger("combo", value); } }
	public int ComboMax { get { return CharAnimator.GetInteger("comboMax"); } set{ CharAnimator.SetInteger("comboMax", value); } }
	public int Lifes { get { return CharAnimator.GetInteger("lifes"); } set{ CharAnimator.SetInteger("lifes", value); } }
	public int LifesPerContinue { get { return CharAnimator.GetInteger("lifesPerContinue"); } set{ CharAnimator.SetInteger("lifesPerContinue", value); } }
	public int Continues { get { return CharAnimator.GetInteger("continues"); } set{ CharAnimator.SetInteger("continues", value); } }
	public int KillingSerie { get { return CharAnimator.GetInteger("killingSerie"); } set{ CharAnimator.SetInteger("killingSerie", value); } }
	public int Score { get { return CharAnimator.GetInteger("score"); } set{ CharAnimator.SetInteger("score", value); } }
	public int ScoreMax { get { return CharAnimator.GetInteger("scoreMax"); } set{ CharAnimator.SetInteger("scoreMax", value); } }
	/// <summary>
	/// Starting fury needs at least 200 points and costs 60. Pressing fury while it is active costs
	/// 40. While active it drains 15 per second.
	/// </summary>
	public float FuryPoints { get { return CharAnimator.GetFloat("furyPoints"); } set{ CharAnimator.SetFloat("furyPoints", value); } }
	public float Constitution { get { return CharAnimator.GetFloat("constitution"); } set{ CharAnimator.SetFloat("constitution", value); } }
	public float KO { get { return CharAnimator.GetFloat("KO"); } set{ CharAnimator.SetFloat("KO", value); } }
	/// <summary>
	/// Counts down to 0 in Update and is set to fullKickCD when the kick key is released. A new
	/// charge can only start while it is 0 or less.
	/// </summary>
	public float KickCD { get { return CharAnimator.GetFloat("kickCD"); } set{ CharAnimator.SetFloat("kickCD", value); } }
	public bool Fury { get { return CharAnimator.GetBool("fury"); } set{ CharAnimator.SetBool("fury", value); } }
	public bool CanCombo { get { return CharAnimator.GetBool("canCombo"); } set{ CharAnimator.SetBool("canCombo", value); } }
	public bool FuryActivated { get { return CharAnimator.GetBool("furyActivated"); } set{ CharAnimator.SetBool("furyActivated", value); } }
	public bool IsDashKicking { get { return CharAnimator.GetBool("dashKick"); } set{ CharAnimator.SetBool("dashKick", value); } }
	public bool IsDead { get { return CharAnimator.GetBool("dead"); } set{ CharAnimator.SetBool("dead", value); } }
	public bool IsRespawning { get { return CharAnimator.GetBool("respawn"); } set{ CharAnimator.SetBool("respawn", value); } }
	public bool IsPickingUpPowerUp { get { return CharAnimator.GetBool("powerUpPickUp"); } set{ CharAnimator.SetBool("powerUpPickUp", value); } }
	public bool IsThrowingWeapon { get { return CharAnimator.GetBool("weaponThrow"); } set{ CharAnimator.SetBool("weaponThrow", value); } }

	private SpriteColorChange _spriteColorChange;
	public SpriteColorChange spriteColorChange { get { return _spriteColorChange; } set { _spriteColorChange = value; } }

	private bool invincible;
	public bool Invincible { get { return invincible;} set{ invincible = value;} }
	/// <summary>
	/// Also acts as a marker. invincibleTimer equals this exactly only before blinking starts,
	/// which lets Update start the blink coroutine just once.
	/// </summary>
	public float invincibleDuration = 2f;
	[HideInInspector]
	public float invincibleTimer;
	private Coroutine blinkCoroutine;

	private bool gameOver;
	public bool GameOver { get { return gameOver; } set { gameOver = value; } }

	/// <summary>
	/// Taken from the main camera in Start. ActivateGameOver reads its active-player count.
	/// </summary>
	private EnemiesToPlayersLinker linker;

	/// <summary>
	/// Set by OnTriggerEnter2D when the hitting enemy's AttackTurnPlayer is true.
	/// </summary>
	private bool _turnFallingPlayer;
	public bool TurnFallingPlayer { get { return _turnFallingPlayer; } set{ _turnFallingPlayer = value; } }

	private Vector2 _respawnPosition;
	public Vector2 RespawnPosition { get { return _respawnPosition; } set { _respawnPosition = value; } }
	#endregion


	#region variables Monobehaviour public
	/// <summary>
	/// While true, Update skips all control and pins the player in front of the boss general's
	/// weapon. OnTriggerEnter2D sets it when that boss hits during its punch loop.
	/// </summary>
	public bool BlockStun {
		get {
			return CharAnimator.GetBool("blockStun");
		}
		set {
			CharAnimator.SetBool("blockStun", value);
		}
	}

	public bool ChargeOn {
		get {
			return CharAnimator.GetBool("chargeOn");
		}
		set {
			CharAnimator.SetBool("chargeOn", value);
		}
	}

	/// <summary>
	/// Ranges from 0 to 2. It rises by one for every chargeTime seconds the kick key is held.
	/// Update turns each level into an attack multiplier and attack flags.
	/// </summary>
	public int ChargeLevel {
		get {
			return CharAnimator.GetInteger("chargeLevel");
		}
		set {
			CharAnimator.SetInteger("chargeLevel", value);
		}
	}

	/// <summary>
	/// Limit on the raw damage a charge can absorb. Once damagesTakenDuringCharge reaches it, the
	/// next absorbed hit also staggers the player.
	/// </summary>
	public int ChargeAbsorbtion { get { return CharAnimator.GetInteger("chargeAbsorbtion"); } set { CharAnimator.SetInteger("chargeAbsorbtion", value); } }
	[HideInInspector]
	public float chargeBufferTimer = 0;
	public float chargeTime = 0.7f;
	[HideInInspector]
	public int damagesTakenDuringCharge = 0;


	/// <summary>
	/// Window in seconds (0.3, set in Awake) for the second press of the same direction that
	/// triggers a dash.
	/// </summary>
	private float dashBufferTimer;
	/// <summary>
	/// A value of 0 means idle. Any non-zero value makes Update count it up, and past one second
	/// the damage buffer is cleared.
	/// </summary>
	private float damagesBufferTimer;
	[HideInInspector]
	public float killingSerieBufferTimer;
	/// <summary>
	/// Damage summed over the current one-second window. Once it reaches Constitution, the next
	/// ground hit knocks the player down instead of stunning.
	/// </summary>
	private float damagesBuffer;




	private SpriteRenderer main_bg;
	private SpriteRenderer bg;

	/// <summary>
	/// These defaults are captured in Awake from the triggers' initial shape.
	/// </summary>
	[HideInInspector]
	public Vector2 defaultKickTriggerOffset;
	[HideInInspector]
	public Vector2 defaultKickTriggerSize;
	[HideInInspector]
	public Vector2 defaultPunchTriggerOffset;
	[HideInInspector]
	public Vector2 defaultPunchTriggerSize;
	[HideInInspector]
	public Vector2 defaultGroundTriggerOffset;
	[HideInInspector]
	public Vector2 defaultGroundTriggerSize;
	/// <summary>
	/// When true, DeterminePlayerSpeed does not clamp movement to the camera's horizontal bounds.
	/// </summary>
	[HideInInspector]
	public bool authorizeToGoOutOfScreen;

	public Vector2 diveKickOffset;
	public Vector2 diveKickSize;
	public int diveKickDamages = 3;
	public Vector2 jumpKickOffset;
	public Vector2 jumpKickSize;
	public int jumpKickDamages = 5;
	public Vector2 jumpKickPart2Offset;
	public Vector2 jumpKickPart2Size;
	public Vector2 dashKickOffset;
	public Vector2 dashKickSize;
	public int dashKickDamages = 4;
	public Vector2 upercutOffset;
	public Vector2 upercutSize;




	public float furyWalkSpeedModifier = 1.5f;
	public float furyAttackDamageModifier = 1.5f;
	public float furyAttackSpeedModifier = 1.5f;
	public int punchDamages = 3;
	public int kickDamages = 4;

	public float _vitesseDeplacement = 60f;
	public float VitesseDeplacement { get { return _vitesseDeplacement; } set { _vitesseDeplacement = value; } }
	public float forceSaut = 7.5f;


	public float fullKickCD = 1; 

	public Vector2 jumpAscWeaponPosition;
	public float jumpAscWeaponRotationZ;

	public Vector2 jumpDescWeaponPosition;
	public float jumpDescWeaponRotationZ;
	public Sprite jumpDescWithWeaponSprite;

	public GameObject impactHit;
	public GameObject impactFall;
	public GameObject eclairFX;
	#endregion

	/// <summary>
	/// Captures starting values before gameplay changes them. The trigger shapes are stored as
	/// defaults, and Attack is copied into _defaultAttack, which Update uses as the base for charge
	/// multipliers. The SoundManager object is found by name, so the scene must contain it.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		ForceSaut = forceSaut;
		damagesTakenDuringCharge = 0;
		_turnFallingPlayer = false;
		authorizeToGoOutOfScreen = false;
		defaultKickTriggerSize = KickTrigger.size;
		defaultPunchTriggerSize = PunchTrigger.size;
		defaultKickTriggerOffset = KickTrigger.offset;
		defaultPunchTriggerOffset = PunchTrigger.offset;
		defaultGroundTriggerOffset = GroundTrigger.offset;
		defaultGroundTriggerSize = GroundTrigger.size;
		damagesBufferTimer = 0;
		killingSerieBufferTimer = 0;
		damagesBuffer = 0;

		dashBufferTimer = 0.3f;
		nbPressLeft = 0;
		nbPressRight = 0;
		invincibleTimer = invincibleDuration;

		// Update rewrites Attack from this baseline on every controllable frame, so a change to
		// Attack made elsewhere does not last while the player is in control.
		_defaultAttack = Attack;
				soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
				_spriteColorChange = GetComponent<SpriteColorChange>();
	}

	/// <summary>
	/// CancelInvoke removes every pending reset of this name, so the first scheduled reset to fire
	/// clears the count. For example, presses at t=0 and t=0.2 make a dash, but presses at t=0 and
	/// t=0.35 do not, because the reset at 0.3 cleared the count first.
	/// </summary>
	private void resetDashLeft()
	{
		CancelInvoke("resetDashLeft");
		nbPressLeft = 0;
	}

	private void resetDashRight()
	{
		CancelInvoke("resetDashRight");
		nbPressRight = 0;
	}

	private int nbPressLeft = 0;
	private int nbPressRight = 0;

	/// <summary>
	/// Picks the input set by wrapper name: "player1_wrapper" gets player1Actions and any other
	/// name gets player2Actions. Constitution is captured here, after Awake, as the baseline that
	/// Update adds the level bonus to.
	/// </summary>
	public virtual void Start()
	{
		gameOver = false;
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		linker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
		if (Wrapper.name == "player1_wrapper")
		{
			playerActionSet = globalDataManager.player1Actions;
		}
		else
		{
			playerActionSet = globalDataManager.player2Actions;
		}
		soundFXManager = GetComponentInChildren<SoundFXManager>();
		defaultConstitution = Constitution;
	}

	private float defaultConstitution;
	[HideInInspector]
	public BeatemUpActionSet playerActionSet;
	[HideInInspector]
	public BeatemUpActionSet playerKeyboardActionSet;
	private SoundFXManager soundFXManager;
	public override void Update()
	{
		// Rebuilt from the Start baseline every frame, even while paused, so the level bonus is
		// applied once and never builds up.
		Constitution = defaultConstitution + cameraMoves.constitutionBonusForLevel;

		if (IsPaused )
		{
			return;
		}


		if (KickCD > 0f) {
			KickCD -= Time.deltaTime;
		} else {
			KickCD = 0f;
		}


		// Each hit sets the timer to a non-zero value, so counting only runs after a hit, and a
		// new hit restarts the window.
		if (damagesBufferTimer != 0)
		{
			damagesBufferTimer += Time.deltaTime;
		}
		if (damagesBufferTimer > 1)
		{
			resetDamagesBuffer();
		}

		// The timer adds up from the moment the series becomes non-zero. After 5 seconds the
		// series and the timer go back to 0.
		if (KillingSerie > 0)
		{
			killingSerieBufferTimer += Time.deltaTime;
			if (killingSerieBufferTimer >= 5)
			{
				KillingSerie = 0;
				killingSerieBufferTimer = 0;
			}
		}	

		if (forceIncontrollable) {
			IsControllable = false;
		}
		// While block-stunned and the boss's weapon trigger is enabled, the player is placed 1
		// unit in front of the boss on the side it faces and turned toward it. For example, a boss
		// at x 5 facing right puts the player at x 6 facing left. The return skips the rest of
		// Update, base.Update included.
		if (BlockStun)
		{
			IsControllable = false;
			GameObject bossWeapon = GameObject.Find("bossGeneral_wrapper/animator/weaponTrigger");
			BossGeneralStateMachine bossMachine = bossWeapon != null ? bossWeapon.GetComponentInParent <BossGeneralStateMachine>() : null;
			if (bossWeapon != null && bossWeapon.GetComponent<BoxCollider2D>().enabled)
			{
				ForceHitSprite();
				Vector3 pos = bossMachine.WrapperPosition;

				//comportement de gabber-ball
				//la pousser un peu au lieu de la regarder en face
				if (bossMachine.PositionRight)
				{
					pos.x += 1f;
					PositionRight = false;

				}
				else
				{
					pos.x -= 1f;
					PositionRight = true;
				}
				
				//flip
				if (PositionRight != (Wrapper.transform.localScale.x > 0))
				{
					Flip();
				}

				//new pos
				if (Wrapper.name != "player1_wrapper")
				{
					// A wrapper not named player1_wrapper is offset slightly in y, so two pinned
					// players do not share exactly the same position.
					pos.y += 0.001f;
				}

				WrapperPosition = pos;
				transform.localPosition = new Vector3(0f, 0.2f, 0f);
			}
			else
			{
				RemoveForceSprite();
			}
			return;
		}

		if (IsControllable)
		{

			//CHECK CHARGE 
			if (ChargeOn)
			{
				// With the default chargeTime of 0.7, level 1 is reached after about 0.7 seconds
				// of holding and level 2 after about 1.4. Each new level spawns a spark on the
				// character's sorting order.
				if (ChargeLevel < 2)
				{
					if (chargeBufferTimer >= chargeTime)
					{
						ChargeLevel++; 
						chargeBufferTimer = 0f;

                        // mult mirrors the spark's x offset to the facing side. The z of -0.01
                        // places it just in front of the wrapper.
                        float mult = this.PositionRight ? 1f : -1f;
                        GameObject newEclair = Instantiate(eclairFX, new Vector3(this.WrapperPosition.x + (eclairPosModifier.x * mult), this.WrapperPosition.y + eclairPosModifier.y + 0.2f , this.WrapperPosition.z - 0.01f), new Quaternion());
						newEclair.transform.localScale = new Vector3(1f, 1f, 1f);
						newEclair.GetComponent<SpriteRenderer>().sortingOrder = CharRenderer.sortingOrder;
					}
					else
					{
						chargeBufferTimer += Time.deltaTime;
					}
				}
				
                // Pressing the opposite direction while charging turns the player around and
                // nudges the wrapper by 0.2 instead of walking.
                if (globalDataManager.keyLeftWasPressed(playerActionSet) && PositionRight)//on tente d'avancer vers la direction opposee donc :
				{
					PositionRight = false;
					Flip();
					WrapperTranslate(0.2f, 0f, 0f);
				}
				else if (globalDataManager.keyRightWasPressed(playerActionSet) && PositionRight == false)
				{

					PositionRight = true;
					Flip();
					WrapperTranslate(-0.2f, 0f, 0f);
				}
			}
			else//si le bouton de charge n'est pas enfonce, on remet de la valeur a chargeBufferTimer
			{
				chargeBufferTimer = 0;
			}

            // Attack comes from the charge level. With a default of 5, level 1 gives 10, and level
            // 2 gives RoundToInt(17) = 17. Level 2 also passes the level 1 check, so it sets both
            // IsAttackingKnockDown and IsAttackingToss. These flags are not cleared here when the
            // level drops.
            if (ChargeLevel == 0)
            {
                Attack = _defaultAttack;
            }
            if (ChargeLevel >= 1)
			{
				IsAttackingKnockDown = true;
                Attack = Mathf.RoundToInt( 2f * _defaultAttack );
			}
			if (ChargeLevel == 2)
			{
				IsAttackingToss = true;
				Attack = Mathf.RoundToInt( 3.4f * _defaultAttack );
			}

			if (IsControllable)
			{
				if (IsWalking || IsIdle)
				{
					if (DashState == (int)DashStateEnum.NoDash)
					{
						// Dash and charge input is read only while the player is grounded
						// (JumpPhase 0) with the wrapper on layer 12.
						if (JumpPhase == 0 && this.Wrapper.layer == 12)
						{
							if (globalDataManager.keyLeftWasPressed(playerActionSet))
							{
								nbPressLeft++;
								nbPressRight = 0;
								// Each press schedules its own reset after dashBufferTimer. A
								// second press of the same side before a reset fires sets the dash
								// state and clears the count at once.
								Invoke("resetDashLeft", dashBufferTimer);
								if (nbPressLeft >= 2)
								{
									DashState = (int)DashStateEnum.clickingLeft;
									resetDashLeft();
								}
							}
							else if (globalDataManager.keyRightWasPressed(playerActionSet))
							{
								nbPressRight++;
								nbPressLeft = 0;
								Invoke("resetDashRight", dashBufferTimer);
								if (nbPressRight >= 2)
								{
									DashState = (int)DashStateEnum.clickingRight;
									resetDashRight();
								}
							}
							if (IsControllable)
							{

								if (IsWalking || IsIdle)
								{
									// A kick press starts charging rather than kicking. Releasing
									// the key further down ends the charge and starts the
									// cooldown.
									if (globalDataManager.keyKickWasPressed(playerActionSet) && (KickCD <= 0) )
									{
										ChargeOn = true; 
										IsWalking = false; 
										IsIdle = false;
									}
								}
							}
						}
					}
				}
			}

			if (ChargeOn)
			{
				if (globalDataManager.keyKickWasReleased(playerActionSet))
				{
					ChargeOn = false;
					chargeBufferTimer = 0;
					KickCD = fullKickCD;
				}
			}

			// The dash lasts only while its direction key stays held. Releasing that key returns
			// the state to NoDash.
			if (DashState == (int)DashStateEnum.clickingLeft && globalDataManager.keyLeftIsPressed(playerActionSet) == false)
			{
				DashState = (int)DashStateEnum.NoDash;
			}
			else if (DashState == (int)DashStateEnum.clickingRight && globalDataManager.keyRightIsPressed(playerActionSet) == false)
			{
				DashState = (int)DashStateEnum.NoDash;
			}

			//FURY
			if (FuryLaunched == null) 
			{
				if (globalDataManager.keyFuryWasPressed(playerActionSet))
				{
					// Starting fury needs 200 points, fury not already active, an idle or walking
					// player on the ground and no dash kick. This branch sets Fury and claims
					// FuryLaunched. The draining below runs on FuryActivated.
					if (FuryPoints>= 200f && FuryActivated == false) {
						if (IsIdle || IsWalking)
						{
							if (JumpPhase == 0 && IsDashKicking == false)
							{
								Fury = true;
								FuryLaunched = this;

								FuryPoints -= 60f;
							}
						}
					}
					// Pressing fury while it is active costs 40 points, clamped at 0, and starts
					// StopFury. For example, 100 points drop to 60.
					if (FuryActivated)
					{
						FuryPoints -= 40f;
						if (FuryPoints<=0) {
							FuryPoints = 0f;
						}
						StartCoroutine("StopFury");	

						
					}

				} else if (FuryActivated) {

					// A drain of 15 per second. The 140 points left after starting from 200 last
					// about 9.3 seconds if nothing else adds to them.
					FuryPoints -= 15 * Time.deltaTime;

					//blink color change
					
						spriteColorChange.enabled = true;

					if (FuryPoints <= 0)
					{
						FuryPoints = 0f;
						FuryActivated = false;
						spriteColorChange.enabled = false;
						CharRenderer.color = Color.white;

						// Ending fury stops every particle system under this character.
						ParticleSystem[] listfumees = GetComponentsInChildren<ParticleSystem>();
						foreach( ParticleSystem part in listfumees) {
							part.Stop();
						}
					}
				}
			}

			//WEAPON CHECK POINT : if no fury

			//USE WEAPON
			bool weaponThrown = false;
			// A throw needs a carried weapon, no pickup in progress, the pickup key, no fury
			// launched, an idle or walking grounded player with no dash, and a null
			// currentCollider on the wrapper's PlayableWrapper. weaponThrown keeps the drop branch
			// below from also running in the same frame.
			if (WeaponCarried != (int)WeaponEnum.noWeapon && IsPickingUpWeapon == false && IsPickingUpPowerUp == false)
			{
				if (globalDataManager.keyPickUpWasPressed(playerActionSet) && FuryLaunched == false)
				{
					
					if (IsIdle || IsWalking)
					{
						if (DashState == (int)DashStateEnum.NoDash && JumpPhase == 0 && ((this.Wrapper.GetComponent <PlayableWrapper>()).currentCollider == null) )
						{
							IsThrowingWeapon = true;
							weaponThrown = true;
						}
					}
				}
			}

			//DETERMINER SI L'ARME CONTINUE SUR LE SOL POUR LES ARMES MODIFYING
			if (!weaponThrown && WeaponCarried != (int)WeaponEnum.noWeapon && WeaponLife <= 0 && FuryLaunched == false)
			{
				// A weapon whose WeaponLife has run out is dropped. A copy of child
				// WeaponCarried-1 of "weaponsModels" is spawned at the wrapper, so WeaponCarried 1
				// maps to child 0. The copy falls from the carried weapon's height, keeps the
				// remaining WeaponLife, and the player then holds no weapon.
				if (IsIdle || IsWalking)
				{
					if (DashState == (int)DashStateEnum.NoDash && JumpPhase == 0)
					{
						// The weapon falls behind the player. Facing right gives a direction of
						// -0.5, and facing left gives +0.5.
						int dir = PositionRight ? -1 : 1;
						float dir2 = dir * 0.5f;
						float height2 = this.transform.localPosition.y + GetComponentInChildren<Weapon>().transform.localPosition.y;

						Debug.Log(GameObject.Find("weaponsModels").transform.GetChild(WeaponCarried - 1).name);
				
						GameObject weaponToInstantiate = GameObject.Find("weaponsModels").transform.GetChild(WeaponCarried - 1).gameObject;


						
						GameObject weaponInstantiated = Instantiate(weaponToInstantiate, this.WrapperPosition , new Quaternion()); 


						// The dropped weapon takes the wrapper's parent, if there is one, so it
						// stays in the same hierarchy as the player.
						if (this.Wrapper.transform.parent != null) {
							weaponInstantiated.transform.parent = this.Wrapper.transform.parent;
						}
						weaponInstantiated.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
						weaponInstantiated.GetComponent<BoxCollider2D>().enabled = true;
						
						if (PositionRight == false)
						{
							weaponInstantiated.transform.localScale = new Vector3(-1f*weaponInstantiated.transform.localScale.x, weaponInstantiated.transform.localScale.y, weaponInstantiated.transform.localScale.z);
						}
						
						weaponInstantiated.GetComponent <WeaponOnTheGround>().Tombe(height2, dir2);
						WeaponOnTheGround projectedWeapon = weaponInstantiated.GetComponent <WeaponOnTheGround>();
						projectedWeapon.WeaponLife = this.WeaponLife;
						
						WeaponCarried = (int)WeaponEnum.noWeapon;

					}
				}
			}

			// Facing is re-synced with the sign of the wrapper's x scale, flipping whenever
			// PositionRight and that sign disagree.
			isPositionRight = this.Wrapper.transform.localScale.x > 0;
			if (PositionRight != isPositionRight)
			{
				Flip();
			}


			//SAUTER 
			bool jumpStarted = false;
			if (globalDataManager.keyJumpWasPressed(playerActionSet))
			{
				// A jump can start only from the ground while idle, walking or dash kicking.
				// jumpStarted keeps the walk start and stop checks below from running in the same
				// frame.
				if (JumpPhase == 0)
				{
					if (IsIdle || IsWalking || IsDashKicking)
					{
						JumpPhase = 1;
						jumpStarted = true;
					}
				}
			}

			//J'AVANCE
			if (!jumpStarted && (globalDataManager.keyLeftIsPressed(playerActionSet)   
			     || globalDataManager.keyRightIsPressed(playerActionSet) ||
			     globalDataManager.keyUpIsPressed(playerActionSet) || globalDataManager.keyDownIsPressed(playerActionSet)) )
			{
				if (!IsWalking)
				{
					IsWalking = true;
				}
			}
			//JE ME STOP
			if (!jumpStarted && globalDataManager.keyLeftIsPressed(playerActionSet) == false
				&& globalDataManager.keyRightIsPressed(playerActionSet) == false 
				&& globalDataManager.keyUpIsPressed(playerActionSet) == false &&
				globalDataManager.keyDownIsPressed(playerActionSet) == false && IsWalking)
			{
				IsWalking = false;
			}


			// punchRecover counts down each controllable frame until it is no longer positive.
			if (CharAnimator.GetFloat("punchRecover") > 0)
			{
				CharAnimator.SetFloat("punchRecover", CharAnimator.GetFloat("punchRecover") - Time.deltaTime);
			}

			// While grounded, the wrapper collider is solid. At a height of 0 or less, the wrapper
			// goes back to layer 12, and the animator child's local position depends on the
			// wrapper's layer.
			if (JumpPhase == 0)
			{
				//ENABLE COLLIDER2D
				this.Wrapper.GetComponent <BoxCollider2D>().isTrigger = false;
				
				
				if (Hauteur <= 0)
				{
					if (this.Wrapper.layer != (int)LayerEnum.layer12)
					{
						this.Wrapper.layer = (int)LayerEnum.layer12;
					}
				}

				if (this.Wrapper.layer == (int)LayerEnum.layer12)
				{
					CharAnimator.transform.localPosition = Vector3.zero;
				}
				else
				{
					if (this.Wrapper.layer == (int)LayerEnum.layer10 )
					{
                        if (CharAnimator.transform.localPosition != lvl10vector)
                        {
                            CharAnimator.transform.localPosition =  lvl10vector;
                        }
                    }
                }

			}
		}
		//IF PLAYABLE IS DEAD
		else if (IsDead)
		{
			// A dead player loses any active fury. While lives remain or continues are above 0,
			// pressing any of five keys sets IsRespawning.
			if (FuryActivated)
			{
				StartCoroutine("StopFury");	
				

			}
		
			if (this.Lifes != 0 || Continues > 0)
				{
					if (globalDataManager.keyEnterWasPressed(playerActionSet) ||globalDataManager.keyPunchWasPressed(playerActionSet) ||
						globalDataManager.keyKickWasPressed(playerActionSet) || globalDataManager.keyPickUpWasPressed(playerActionSet) || globalDataManager.keyJumpWasPressed(playerActionSet))
					{
						IsRespawning = true;
					}
				}
		}
		

        // Player invincible phase
		if (invincible)
		{
			// On the first invincible frame the timer still equals the duration, so the blink
			// starts and the animator's Rigidbody2D stops simulating. Blink lowers the timer at
			// once, so this branch does not run again. Invincibility ends when the timer reaches 0
			// or less.
			if (invincibleTimer == invincibleDuration)
			{
                blinkCoroutine = StartCoroutine(blink());
				this.CharAnimator.GetComponent<Rigidbody2D>().simulated = false;
			}
			else if (invincibleTimer <= 0)
			{
                StopCoroutine(blinkCoroutine);
				invincible = false; 
				CharRenderer.enabled = true;
				invincibleTimer = invincibleDuration;
				this.CharAnimator.GetComponent<Rigidbody2D>().simulated = true;
			}
		}
		// Only reached when the player is not paused and not block-stunned. Both of those cases
		// return earlier.
		base.Update();
	}

    /// <summary>
    /// Disabling the component stops its coroutines, so the effects of the blink are undone here:
    /// the renderer is shown again, the timer is reset and physics is restored.
    /// </summary>
    private void OnDisable()
    {
        if (blinkCoroutine != null)
        {
            StopCoroutine(blinkCoroutine);
            CharRenderer.enabled = true;
            invincibleTimer = invincibleDuration;
            invincible = false;
            this.CharAnimator.GetComponent<Rigidbody2D>().simulated = true;
        }
    }

	/// <summary>
	/// Toggles the renderer and lowers invincibleTimer every 0.1 seconds. It never ends by itself;
	/// Update or OnDisable stops it.
	/// </summary>
	IEnumerator blink()
	{
		while (true)
		{
			CharRenderer.enabled = !CharRenderer.enabled;
			invincibleTimer -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// With one active player, checkIfHiScoreIsReached is called with the negated
	/// P1GameOverBeforeP2 flag and then with the flag itself. Either success loads
	/// "endGameHiScore"; otherwise "gameOver" is loaded. With more players, only this player is
	/// marked and the linker is told.
	/// </summary>
	public void ActivateGameOver()
	{
		if (linker.nbJoueursActifs == 1)
		{
			if (globalDataManager.checkIfHiScoreIsReached(!globalDataManager.currentSaveData.P1GameOverBeforeP2))
			{
				//HiScore
				SceneManager.LoadScene("endGameHiScore");
			}
			else
			{
				if (globalDataManager.checkIfHiScoreIsReached(globalDataManager.currentSaveData.P1GameOverBeforeP2))
				{
					//HiScore
					SceneManager.LoadScene("endGameHiScore");
				}
				else
				{
					SceneManager.LoadScene("gameOver");
				}
			}
		}
		else
		{
			GameOver = true;
			linker.PlayerGameover(this);
		}
	}

	/// <summary>
	/// Turns animator speeds into a velocity. For example, a vitesseX of 60 gives 1.2, or 1.8 with
	/// the default fury multiplier of 1.5. ExternalForce is added only while no fury is launched.
	/// Movement past the camera edges, measured with the wrapper collider's width, is zeroed and
	/// the dash kick ends. When blocked on that side, x is zeroed and the wrapper snaps back to
	/// PreviousPosition.x.
	/// </summary>
	public Vector2 DeterminePlayerSpeed()
	{



		//normalization
		float xPoussee = (CharAnimator.GetFloat("vitesseX") * 0.02f);
		// Depth movement uses a smaller factor than horizontal movement: 0.014 against 0.02.
		float yPoussee = (CharAnimator.GetFloat("vitesseY") * 0.014f);
		
		if ( FuryActivated )
		{
			xPoussee *= furyWalkSpeedModifier;
			yPoussee *= furyWalkSpeedModifier;
		}
		
		if (FuryLaunched == null)
		{
			xPoussee += ExternalForce.x;
			yPoussee += ExternalForce.y;
		}
		
		if (this.cameraMoves != null)
		{	
			if (!authorizeToGoOutOfScreen)
			{
				//bounds left / right
				if (xPoussee < 0)
				{
					if (WrapperPosition.x - WrapperCollider.size.x <= cameraMoves.CameraXMin)
					{
						xPoussee = 0;
						IsDashKicking = false;
					}
				}
				if (xPoussee > 0)
				{
					if (WrapperPosition.x + WrapperCollider.size.x >= cameraMoves.CameraXMax)
					{
						xPoussee = 0;
						IsDashKicking = false;
					}
				}
			}
		}

		bool stopThisAxis = (BlockedLeft && xPoussee < 0) || (BlockedRight && xPoussee > 0);

		if (stopThisAxis)
		{
			xPoussee = 0f;
			WrapperPosition = new Vector3(PreviousPosition.x, WrapperPosition.y, WrapperPosition.z);
		}

		return new Vector2(xPoussee, yPoussee);
	}

	/// <summary>
	/// The velocity is set on every LateUpdate, even while paused, before base.LateUpdate runs.
	/// </summary>
	public override void LateUpdate()
	{	
		//WALK SPEED

		RigidBody.velocity = DeterminePlayerSpeed();
		
		base.LateUpdate();
		
		if (IsPaused)
		{
			return; 
		}

	}

	//DETERMINATION MISE AU SOL
	void OnTriggerEnter2D(Collider2D other)
	{
		// Hits are ignored while paused or while the player is already falling or standing up. For
		// "enemyHit", the collider's parent is the enemy wrapper and the script is found at
		// wrapper/animator. For "EnemyWeapon", the wrapper is the grandparent and the script sits
		// on the parent. Any other tag returns.
		if (IsPaused)
		{
			return; 
		}
		if (IsFalling || IsFallingFromAir|| IsStandingUp)
		{
			return;//on sort immédiatement du trigger colider si le PlayableChar est déjà au sol
		}
		
		GameObject enemyWrapper;
		EnemyStateMachine enemyScript;
		
		if (other.tag == "enemyHit")
		{
			enemyWrapper = other.transform.parent.gameObject;
			enemyScript = GameObject.Find(enemyWrapper.name+"/animator").GetComponent<EnemyStateMachine>();
		}
		else if (other.tag == "EnemyWeapon")
		{
			enemyWrapper = other.transform.parent.parent.gameObject;
			enemyScript = other.transform.parent.GetComponent<EnemyStateMachine>();
		}
		else if (other.tag == "weaponThrown")
		{
			// A thrown weapon counts only when its first child collider touches this player's
			// ground trigger. The player faces by the projectile's scale and falls. A destructible
			// projectile is destroyed, unless it has a LaunchedLeg child, which explodes and
			// inverts the facing instead.
			if (! other.transform.GetChild(0).GetComponent<Collider2D>().IsTouching (this.GroundTrigger)) {
				return;
			}
			var knifeThrown = other.GetComponent<LaunchedProjectile>();
			if (forceIncontrollable == false) {
				Life -= knifeThrown.attack;
			}
			bool flip = knifeThrown.transform.localScale.x > 0;

			if (knifeThrown.indestructible == false)
			{
				if ( other.GetComponentInChildren <LaunchedLeg>() == null) {
					Destroy(knifeThrown.gameObject);
				}
				else
				{
					other.GetComponent <Animator>().SetBool("explosion", true);
					flip = !flip;
				}
			}

			PositionRight = flip;
			IsFalling = true;

			//THIS MUST BE LAST ELSE FALL CAUSES BUGG
			InstantiateImpactFall (knifeThrown.transform, other, false);

			if (soundFXManager != null)
			{
				soundFXManager.PlayKnockDownHurts (0f);
			}
			return;
		}
		else if (other.tag == "Meteor")
		{
			// A meteor hits only when child 1 of its parent touches the ground trigger. The player
			// turns toward the parent, falls from the air with KO set to 1, and the meteor's
			// explosion is triggered.
			Meteor meteor = other.GetComponent<Meteor>();
			GameObject weaponParent = meteor.transform.parent.gameObject;
			if (! weaponParent.transform.GetChild(1).GetComponent<BoxCollider2D>().IsTouching (this.GroundTrigger)) {
				return;
			}

			Life -= meteor.attack;
			PositionRight = weaponParent.transform.position.x > this.WrapperPosition.x;

			IsFallingFromAir = true;
			KO = 1;
			
			// trigger the meteor explosion
			other.GetComponent<Animator>().SetBool("explosion", true);
			
			IsDashKicking = false;
			JumpPhase = 0;
			resetDamagesBuffer();
			Combo = 0;

			InstantiateImpactFall (weaponParent.transform, other, false);



			if (soundFXManager != null)
			{
				soundFXManager.PlayKnockDownHurts (0f);
			}
			return;
		} 
		else if (other.tag == "ShockWave")
		{
			// A shock wave hits only when its first child's box collider touches the ground
			// trigger. The damage and facing come from the EnemyStateMachine on its parent.
			BoxCollider2D shockWave = other.transform.GetChild(0).GetComponent<BoxCollider2D>();
			if (shockWave.IsTouching (this.GroundTrigger)) {
				EnemyStateMachine enemyHarmful = other.transform.parent.GetComponent<EnemyStateMachine>();
				Life -= enemyHarmful.Attack;
				PositionRight = enemyHarmful.WrapperPosition.x > this.WrapperPosition.x;
				

				IsFallingFromAir = true;
				
				//THIS MUST BE LAST ELSE FALL CAUSES BUGG
				IsDashKicking = false;
				JumpPhase = 0;
				resetDamagesBuffer();
				Combo = 0;

				InstantiateImpactFall (enemyHarmful.Wrapper.transform, other, false);


				if (soundFXManager != null)
				{
					soundFXManager.PlayKnockDownHurts (0f);
				}
			}
			return;
		}
		else
		{
			return;
		}
		
		
		// A cook's lariat does not hurt a player who is jumping and kicking.
		if (enemyScript.GetType() == typeof(CuisinierStateMachine) && ((CuisinierStateMachine)enemyScript).IsPerformingLariat == true && JumpPhase != 0 && IsKicking == true)
		{
			return;
		}
			
		if (enemyScript.GetType() == typeof(BossGeneralStateMachine))
		{
			BossGeneralStateMachine bossGeneral = (BossGeneralStateMachine)enemyScript;
			// While the boss general is punching in its punch loop, the hit becomes a block stun
			// that Update then holds against the boss weapon, and the usual damage below is
			// skipped.
			if ( bossGeneral.IsPunching && bossGeneral.PunchLoop != 0) {
								BlockStun = true; 
								IsControllable = false;
								ForceHitSprite();

								PositionRight = bossGeneral.WrapperPosition.x > this.WrapperPosition.x;
								
								IsDashKicking = false;
								
								JumpPhase = 0;
								resetDamagesBuffer();
								Combo = 0;
								InstantiateImpactHit (enemyScript.Wrapper.transform, other, true);
								
								
								if (soundFXManager != null)
								{
										soundFXManager.PlayKnockDownHurts (0f);
								}
								return;
						}
		}
		
		
		// Hits from an enemy whose IsControllable is false are ignored.
		if (enemyScript.IsControllable == false)
		{
			return;
		}
		
		
		// Both ground triggers are found by name under their wrappers. Damage applies only when
		// they touch.
		Collider2D enemyGroundTrigger = GameObject.Find(enemyWrapper.name+"/groundTrigger").GetComponent<Collider2D>();
		Collider2D SonGroundTrigger = GameObject.Find(Wrapper.name+"/groundTrigger").GetComponent<Collider2D>();
		//ENNEMI TOUCHE PERSO
		if (enemyGroundTrigger.IsTouching(SonGroundTrigger))
		{
								if (enemyScript.IsActif)
								{
						
									
								}
			// A grounded player who is not dash kicking and not on layer 9 gets buffered damage. A
			// full buffer or a knockdown attack causes a fall. A charge with absorption left soaks
			// the hit. Any other hit stuns. For example, with Constitution 10 and hits of 4, the
			// first three stun and the fourth, with a buffer of 12, knocks down, as long as each
			// hit comes within a second of the last.
			if (JumpPhase == 0 && ! IsDashKicking && Wrapper.layer != (int)LayerEnum.layer9)
			{
				damagesBufferTimer = Time.deltaTime;
				if (damagesBuffer >= Constitution || enemyScript.IsAttackingKnockDown)
				{
					damagesBuffer += enemyScript.Attack; 
					if (enemyScript.AttackTurnPlayer)
					{
						_turnFallingPlayer = true;
					}
					
					if (enemyScript.IsAttackingToss)
					{
						IsFalling = true;
					}
					else
					{
						IsFallingFromAir = true;
					}
					IsDashKicking = false;
					JumpPhase = 0;
					resetDamagesBuffer();
					KO = enemyScript.MiseAuSolLourde;
				}
				else if (ChargeOn && damagesTakenDuringCharge < ChargeAbsorbtion)
				{
					
					// Absorbing a 10-damage hit adds 2 to the buffer and 8 to Life before the
					// common Life -= 10 below, for a net loss of 2. With fury active, 7 more is
					// added, capped at 200, for a net gain of 5.
					damagesBuffer += enemyScript.Attack * 0.2f; 
					int lifeAbsorbed = Mathf.RoundToInt(enemyScript.Attack * 0.8f);
					damagesTakenDuringCharge += enemyScript.Attack; 
					Life += lifeAbsorbed; 
					if (FuryActivated)
					{
						Life = Mathf.Min(Life + Mathf.RoundToInt(enemyScript.Attack * 0.7f), 200); 
					}
					
					
					if (damagesTakenDuringCharge >= ChargeAbsorbtion)
					{
						IsHit = true;
					}
					else
					{
						blinkColor(Color.red, 0.1f);
					}
				}
				else
				{
					damagesBuffer += enemyScript.Attack;
					IsHit = true;
				}

			}
			else
			{
				if (enemyScript.AttackTurnPlayer)
				{
					_turnFallingPlayer = true;
				}
				
				if (enemyScript.IsAttackingToss)
				{
					IsFalling = true;
				}
				else
				{
					IsFallingFromAir = true;
				}
				KO = enemyScript.MiseAuSolLourde;
				IsDashKicking = false;
				JumpPhase = 0;
				resetDamagesBuffer();
			}
			// The enemy's full Attack is subtracted in every branch, absorbed charge hits
			// included.
			Life -= enemyScript.Attack;
			if (soundFXManager != null)
			{
				soundFXManager.PlayNormalHurt(0f);
			}
			else if (soundFXManager != null)
			{
				soundFXManager.PlayKnockDownHurts (0f);
			}
			
			
			
			// The combo is kept only when a charge absorbs the hit without a stagger.
			if (!ChargeOn || IsHit)
			{
				Combo = 0;
			}
			
			// The player turns toward the enemy: PositionRight is true when the enemy's ground
			// trigger is further right.
			if (enemyGroundTrigger.gameObject.transform.position.x > SonGroundTrigger.gameObject.transform.position.x)
			{
				PositionRight = true;
			}
			else
			{
				PositionRight = false;
			}
		}
		
		// Impact effects: a non-boss enemy uses the unflipped offset, while the boss general uses
		// the flipped one and also plays a sound. A hit effect takes priority over a fall effect.
		if (enemyScript.GetType() != typeof(BossGeneralStateMachine))
		{
			if (impactHit != null && IsHit)
			{
				InstantiateImpactHit (enemyScript.Wrapper.transform, other);
			}
			else
			{
				if (impactFall != null)
				{
					if (IsFalling == true || IsFallingFromAir == true)
					{
						
						InstantiateImpactFall (enemyScript.Wrapper.transform, other);
						
					}
				}
			}
		}



		else if (impactHit != null && IsHit)
		{
			InstantiateImpactHit (enemyScript.Wrapper.transform, other, true);
			
			
			if (soundFXManager != null)
			{
				soundFXManager.PlayNormalHurt(0f);
			}
			else if (soundFXManager != null)
			{
				soundFXManager.PlayKnockDownHurts (0f);
			}
		}
		//instantiate falling only when "KO" style (Not New Life style)
		else if (impactFall != null)
		{
			if (IsFalling == true || IsFallingFromAir == true)
			{
				InstantiateImpactFall (enemyScript.Wrapper.transform, other, true);
				if (soundFXManager != null)
				{
					soundFXManager.PlayKnockDownHurts (0f);
				}
			}
		}
	}

	/// <summary>
	/// Clears all charge state. Once ChargeLevel is 0, Update's next controllable frame sets Attack
	/// back to the default.
	/// </summary>
	public void ResetCharge() {
		ChargeOn = false;
		chargeBufferTimer = 0;
		ChargeLevel = 0;
		damagesTakenDuringCharge = 0;
	}

	private void InstantiateImpactFall (Transform enemyTransform, Collider2D other, bool flip = false)
	{
		int dirFlip = 1;

		if (flip) {
			dirFlip = -1;
		}
		// The horizontal mirror flips only the collider offset, so with flip true the effect
		// lands on the other side of the enemy. For example, an enemy at x 3 with offset 0.5 and scale 1
		// gives 3.5, or 2.5 when flipped.
		float coordX = enemyTransform.position.x + other.offset.x * enemyTransform.localScale.x * dirFlip;

		float coordY =  enemyTransform.position.y + other.offset.y * enemyTransform.localScale.y;
		
		// For an enemy weapon, the effect moves by the collider's width in the enemy's facing
		// direction and rises by that same width.
		if (other.tag == "EnemyWeapon")
		{
			dirFlip = other.GetComponentInParent<EnemyStateMachine>().PositionRight ? 1 : -1;
			coordX += other.GetComponent<BoxCollider2D>().size.x * dirFlip;
			coordY += other.GetComponent<BoxCollider2D>().size.x;
		}
		
		// The effect is placed 0.2 in front of the enemy in z and drawn on this character's
		// sorting order.
		GameObject impactHitInstance = Instantiate (impactFall, new Vector3(coordX , coordY , enemyTransform.position.z - 0.2f), new Quaternion());
		impactHitInstance.GetComponent<SpriteRenderer>().sortingOrder = CharRenderer.sortingOrder;
	}

	/// <summary>
	/// Places the hit effect at the enemy's collider offset, scaled by the enemy's scale and
	/// mirrored when flip is true, without the weapon adjustment used for falls.
	/// </summary>
	private void InstantiateImpactHit (Transform enemyTransform, Collider2D other, bool flip = false)
	{
		int dirFlip = 1;

		if (flip) {
			dirFlip = -1;
		}
		float coordX = enemyTransform.position.x + other.offset.x * enemyTransform.localScale.x * dirFlip;
		float coordY =  enemyTransform.position.y + other.offset.y * enemyTransform.localScale.y;
		
		GameObject impactHitInstance = Instantiate (impactHit, new Vector3(coordX , coordY , enemyTransform.position.z - 0.2f), new Quaternion());
		impactHitInstance.GetComponent<SpriteRenderer>().sortingOrder = CharRenderer.sortingOrder;
	}

	/// <summary>
	/// Setting the timer to 0 also stops Update from counting the window.
	/// </summary>
	public void resetDamagesBuffer()
	{
		damagesBuffer = 0;
		damagesBufferTimer = 0f;
	}
	/// <summary>
	/// Tints the renderer and schedules a return to white after delai seconds.
	/// </summary>
	public void blinkColor(Color color, float delai) {
		CharRenderer.color = color;
		Invoke("blinkColorEnd", delai);
	}
	
	void blinkColorEnd() {
		CharRenderer.color = Color.white;
		CancelInvoke("blinkColorEnd");
	}

    private bool isPositionRight;
	private int _defaultAttack;
	
	/// <summary>
	/// Cancels any pending EndOfFall invoke. The base handling runs only when forceIncontrollable
	/// is false.
	/// </summary>
	protected override void EndOfFall()
	{
		CancelInvoke("EndOfFall");
		if (forceIncontrollable == false) {
			base.EndOfFall();
		}
	}

	/// <summary>
	/// Waits one frame, starts lowering the music pitch, and then turns off fury and its visuals
	/// only if FuryLaunched is null.
	/// </summary>
	public IEnumerator StopFury()
	{
		yield return null;
		StartCoroutine("RestorePitchMusic");
		if (FuryLaunched == null)
		{
			FuryActivated = false;
			spriteColorChange.enabled = false;
			CharRenderer.color = Color.white;
			ParticleSystem[] listfumees = GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem part in listfumees) {
				part.Stop();
			}
		}
	}
	/// <summary>
	/// Lowers the music pitch by 0.03 every 0.1 seconds while it is above 1. From 1.3 this takes
	/// about ten steps and may end slightly below 1, so the pitch is then set to exactly 1. If
	/// FuryLaunched becomes set, the loop makes one more step and leaves the pitch where it is.
	/// </summary>
	public IEnumerator RestorePitchMusic()
	{
		bool exit = false;
		Debug.Log(soundManager);
		while (soundManager.musiqueAudioSource.pitch > 1f && exit == false)
		{
			if (FuryLaunched)
			{
				exit = true;
			}
			soundManager.musiqueAudioSource.pitch -= 0.03f;
			yield return new WaitForSeconds(0.1f);
		}
		
		if (exit == false)
		{
			soundManager.musiqueAudioSource.pitch = 1;
		}
		
	}
}
