using UnityEngine;

/// <summary>
/// Boss 5 logic: handles cooldowns and chooses between parry, vertical spin and horizontal spin
/// before the base enemy behavior runs.
/// </summary>
public class Boss5StateMachine : EnemyStateMachine {
	// parry trigger
	BoxCollider2D _parryCollider;
	public BoxCollider2D ParryTrigger {
		get { return _parryCollider; }
		set { _parryCollider = value; }
	}

	// le futur parry
	int nextLimitToParry;

	// vertical spin
	public int _verticalSpinDamages = 28;
	[HideInInspector]
	public float timerVerticalSpinCD;
	public float _verticalSpinCD = 5f;
	public bool IsPerformingVerticalSpin {
		get { return CharAnimator.GetBool("spinVertical"); }
		set { CharAnimator.SetBool("spinVertical", value); }
	}

	//horizontal spin
	public int _horizontalSpinDamages = 28;
	[HideInInspector]
	public float timerHorizontalSpinCD;
	public float _horizontalSpinCD = 5f;
	public bool IsPerformingHorizontalSpin {
		get { return CharAnimator.GetBool("spinHorizontal"); }
		set { CharAnimator.SetBool("spinHorizontal", value); }
	}

	// parry
	public bool IsPerformingParry {
		get { return CharAnimator.GetBool("parry"); }
		set { CharAnimator.SetBool("parry", value); }
	}
	public bool IsPerformingCounterAttack {
		get { return CharAnimator.GetBool("counterAttack"); }
		set { CharAnimator.SetBool("counterAttack", value); }
	}

	// punch
	public float _slashCD = 2f;
	/// <summary>
	/// The punch cooldown is stored as an Animator float so animator transitions can read it
	/// directly.
	/// </summary>
	public float TimerSlashCD {
		get { return CharAnimator.GetFloat("slashCD"); }
		set { CharAnimator.SetFloat("slashCD", value); }
	}

	public override void Awake () {
		base.Awake();

		// Throws in Awake if no child has a Boss5ParryTrigger with a BoxCollider2D.
		_parryCollider = GetComponentInChildren<Boss5ParryTrigger>().GetComponent<BoxCollider2D>();
	}
	
	// Use this for initialization
	public override void Start () {
		base.Start();

		// spin cd init
		timerVerticalSpinCD = _verticalSpinCD;
		timerHorizontalSpinCD = _horizontalSpinCD;

		// récupération vie
		Life = CharAnimator.GetInteger("bossMaxLife");

		// init valeur futur parry
		nextLimitToParry = Life - 10;
	}

	public override void Update () {
		if (IsPaused)
			return;

		// Boss 5's attacks are always knock-down ones; this is reset every frame in case another
		// part clears it.
		if (!IsAttackingKnockDown) {
			IsAttackingKnockDown = true;
		}

		// vertical spin cooldown
		if (timerVerticalSpinCD > 0f) {
			timerVerticalSpinCD -= Time.deltaTime;
		}

		// horizontal spin cooldown
		if (timerHorizontalSpinCD > 0f) {
			timerHorizontalSpinCD -= Time.deltaTime;
		}
		// slash cooldown
		if (TimerSlashCD > 0f) {
			TimerSlashCD -= Time.deltaTime;
		}

		// lancement des special move
		if (currentState != Etat.SpecialMove) {
			if(CheckIfShouldStartParry()) {
				// The immediate call cancels this pending Invoke, so the trigger turns on at once.
				Invoke("EnableParryTrigger", 0.8f);
				EnableParryTrigger();
				currentState = EnemyStateMachine.Etat.SpecialMove;
				IsPerformingParry = true;
				RigidBody.simulated = false;
				// Later parries need 20 more life lost from the life when the parry starts, e.g.
				// from 90 the next is at 70 or less.
				nextLimitToParry = Life - 20;
			}
			else if (CheckIfShouldStartVerticalSpin()) {
				currentState = EnemyStateMachine.Etat.SpecialMove;
				IsPerformingVerticalSpin = true;
			}
			else if (CheckIfShouldStartHorizontalSpin()) {
				currentState = EnemyStateMachine.Etat.SpecialMove;
				IsPerformingHorizontalSpin = true;
			}
		}

		// While parrying, base movement and attack logic are skipped entirely.
		if (IsPerformingParry)
			return;

		base.Update ();

		// pendant attack, si le cooldown de punch est toujours en cours alors on le fait pas
		if (currentState == Etat.Attack && TimerSlashCD > 0f) {
			// An Attack chosen while the punch is still cooling down turns into a retreat instead.
			currentState = EnemyStateMachine.Etat.MoveBack;
		}
	}

	private void EnableParryTrigger() {
		CancelInvoke("EnableParryTrigger");
		Debug.Log("EnableParryTrigger");
		_parryCollider.enabled = true;
	}

	private bool CheckIfShouldStartParry() {
		// vérif timer
		if (nextLimitToParry < Life) {
			return false;
		}

		// vérif fin de saut
		if (IsStandingUp) {
			return false;
		}

		// vérification de "controllable animation" encore une fois
		if (!IsControllable)
			return false;

		// récupération comme pour le spin (vertical/horizontal)
		if (currentState != EnemyStateMachine.Etat.MoveForward && currentState != EnemyStateMachine.Etat.MoveBack && currentState != EnemyStateMachine.Etat.Idle) {
			return false;
		}
		
		return true;
	}

	private bool CheckIfShouldStartVerticalSpin() {
		if (AttachedPlayer == null) {
			return false;
		}
		// if timer cd is not passed
		if (timerVerticalSpinCD > 0f) {
			return false;
		}
		
		// if body still in jump
		if (IsStandingUp) {
			return false;
		}
		
		// if animation got position frozen
		if (PositionFrozen) {
			return false;
		}
		
		// if currentstate is not compatible
		if (currentState != EnemyStateMachine.Etat.MoveForward && currentState != EnemyStateMachine.Etat.MoveBack && currentState != EnemyStateMachine.Etat.Idle) {
			return false;
		}

		// if origin of detection is not touching the floor
		if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) {
			return false;
		}

		// if the horizontal distance with the player is too high
		if (Mathf.Abs(WrapperPosition.x - AttachedPlayer.WrapperPosition.x) > 1.25f) {
			return false;
		}
		
		return true;
	}

	private bool CheckIfShouldStartHorizontalSpin() {
		if (AttachedPlayer == null) {
			return false;
		}
		// if timer cd is not passed
		if (timerHorizontalSpinCD > 0f) {
			return false;
		}
		
		// if body still in jump
		if (IsStandingUp) {
			return false;
		}
		
		// if animation got position frozen
		if (PositionFrozen) {
			return false;
		}
		
		// if currentstate is not compatible
		if (currentState != EnemyStateMachine.Etat.MoveForward && currentState != EnemyStateMachine.Etat.MoveBack && currentState != EnemyStateMachine.Etat.Idle) {
			return false;
		}

		// if origin of detection is not touching the floor
		if (!GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) {
			return false;
		}

		// if the horizontal distance with the player is too low
		if (Mathf.Abs(WrapperPosition.x - AttachedPlayer.WrapperPosition.x) < 1.25f) {
			return false;
		}
		
		return true;
	}
}
