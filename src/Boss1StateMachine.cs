/*
 * Extends the generic enemy state machine with two cooldown-gated moves, a dash punch and a
 * crushing jump, whose flags live in animator bools. Update counts both cooldowns down and starts
 * a crushing jump when CheckIfShouldStartCrushingJump allows. It then either runs the jump's own
 * three-phase routine or falls back to the base behaviour. The animator state behaviours also read
 * and reset the public timers, so values set here and in those behaviours interact.
 */
using UnityEngine;

public class Boss1StateMachine : EnemyStateMachine
{
	[HideInInspector]
	public float timerDashPunchCD;

	[HideInInspector]
	public float timerCrushingJumpCD;

	[HideInInspector]
	public int defaultLife;

	private int phaseSpecialMove;

	private float force;

	private bool goDown;

	private bool _invincible;

	public float _hauteurMinToPerformUppercut = 0.3f;

	public int _dashPunch = 10;

	public float _dashPunchCD = 2f;

	public int _crushingJump = 15;

	public float _crushingJumpCD = 4.5f;

	public float forceInitiale = 12.5f;

	public float gravite = 10f;

	public bool Invincible
	{
		get
		{
			return this._invincible;
		}
		set
		{
			this._invincible = value;
		}
	}

	public bool IsPerformingDashPunch
	{
		get
		{
			return this.CharAnimator.GetBool("dashPunch");
		}
		set
		{
			this.CharAnimator.SetBool("dashPunch", value);
		}
	}

	public bool IsPerformingCrushingJump
	{
		get
		{
			return this.CharAnimator.GetBool("crushingJump");
		}
		set
		{
			this.CharAnimator.SetBool("crushingJump", value);
		}
	}

	public override void Start()
	{
		base.Start();
		// Life is 300 with exactly two active players and 220 otherwise. The value is kept in
		// defaultLife and passed to the animator.
		this.Life = ((Camera.main.GetComponent<CameraMoves>().nbJoueursActifs != 2) ? 220 : 300);
		this.defaultLife = this.Life;
		this.CharAnimator.SetInteger("bossMaxLife", this.Life);
		this.timerCrushingJumpCD = this._crushingJumpCD;
		this.phaseSpecialMove = 0;
		this.force = this.forceInitiale;
		this.timerDashPunchCD = 1f;
	}

	public override void Update()
	{
		if (this.IsPaused)
		{
			return;
		}
		if (!this.IsAttackingKnockDown)
		{
			this.IsAttackingKnockDown = true;
		}
		if (this.timerDashPunchCD > 0f)
		{
			this.timerDashPunchCD -= Time.deltaTime;
		}
		// The crushing-jump timer settles at exactly 0. For example, 0.01 minus a 0.016 s frame
		// gives -0.006, which is snapped to 0 on the next frame. This matters because the start
		// check and Boss1Idle compare against 0 exactly.
		if (this.timerCrushingJumpCD > 0f)
		{
			this.timerCrushingJumpCD -= Time.deltaTime;
		}
		else if (this.timerCrushingJumpCD != 0f)
		{
			this.timerCrushingJumpCD = 0f;
		}
		if (this.currentState != EnemyStateMachine.Etat.SpecialMove && this.CheckIfShouldStartCrushingJump())
		{
			this.currentState = EnemyStateMachine.Etat.SpecialMove;
			this.IsPerformingCrushingJump = true;
			this.IsAttackingToss = true;
		}
		if (this.currentState == EnemyStateMachine.Etat.SpecialMove)
		{
			this.UpdateSpecialMove();
		}
		else
		{
			base.Update();
			if (this.currentState == EnemyStateMachine.Etat.Busy)
			{
				this.IsPerformingDashPunch = false;
				this.IsPerformingCrushingJump = false;
			}
			// Outside the special move the phase returns to 0, so the next jump always begins with
			// its setup step.
			this.phaseSpecialMove = 0;
			this.IsAttackingToss = false;
		}
		// A crushing-jump flag that is set while the boss is in another state still pulls it into
		// the special move.
		if (this.IsPerformingCrushingJump && this.currentState != EnemyStateMachine.Etat.SpecialMove)
		{
			this.currentState = EnemyStateMachine.Etat.SpecialMove;
		}
		// Being knocked down leaves both moves at least 1.5 s from ready.
		if (this.IsFalling || this.IsFallingFromAir)
		{
			this.timerDashPunchCD = Mathf.Max(1.5f, this.timerDashPunchCD);
			this.timerCrushingJumpCD = Mathf.Max(1.5f, this.timerCrushingJumpCD);
		}
		// Invincibility mirrors the crushing-jump flag, and Boss1TriggerHandler drops hits while
		// it is set.
		this.Invincible = this.IsPerformingCrushingJump;
	}

	protected override void SetNextAttackRandomly()
	{
		base.SetNextAttackRandomly();
		// After the base class picks an attack, the detection box is set to 3 units wide.
		this.DetectionCollider.size = new Vector2(3f, this.DetectionCollider.size.y);
	}

	private bool CheckIfShouldStartCrushingJump()
	{
		// A jump needs all of the following: an attached player, a timer of exactly 0, no standing
		// up, no frozen position, a walk or idle state, no contact between the detection box and
		// the player, and at least 1.2 units of horizontal gap. It is therefore used only against
		// a player out of reach.
		return !(this.AttachedPlayer == null) && this.timerCrushingJumpCD == 0f && !this.IsStandingUp && !this.PositionFrozen && (this.currentState == EnemyStateMachine.Etat.MoveForward || this.currentState == EnemyStateMachine.Etat.MoveBack || this.currentState == EnemyStateMachine.Etat.Idle) && !this.DetectionCollider.IsTouching(this.AttachedPlayer.WrapperCollider) && Mathf.Abs(this.WrapperPosition.x - this.AttachedPlayer.WrapperPosition.x) >= 1.2f;
	}

	/// <summary>
	/// Phase 0 sets the jump up. Phase 1 flies the arc until landing. Phase 2 waits for idle or
	/// walking, then resets the cooldowns and returns to phase 0.
	/// </summary>
	public void UpdateSpecialMove()
	{
		this.CharAnimator.applyRootMotion = true;
		switch (this.phaseSpecialMove)
		{
		case 0:
			this.goDown = false;
			this.CharAnimator.Play("crushingJump_start");
			this.IsWalking = false;
			this.IsIdle = false;
			this.PositionFrozen = true;
			this.phaseSpecialMove = 1;
			this.VitesseX = 0f;
			this.VitesseY = 0f;
			break;
		case 1:
		{
			// Landing requires the jump to be falling and the height to have reached 0. The height
			// is clamped to 0 so the boss doesn't end below the ground.
			if (this.force < 0f && this.Hauteur <= 0f)
			{
				this.Hauteur = 0f;
				this.phaseSpecialMove = 2;
				this.PositionFrozen = false;
				this.force = this.forceInitiale;
				this.CharAnimator.Play("crushingJump_recover");
				this.KickTrigger.enabled = false;
			}
			else
			{
				// Each frame the boss rises by force·dt while force drops by gravite·dt, clamped
				// at -forceInitiale. With the defaults of 12.5 and 10, force reaches 0 after 1.25
				// s at a peak of about 7.8 units, and the height returns to 0 near 2.5 s.
				float num = this.force * Time.deltaTime;
				base.transform.Translate(0f, num, 0f);
				this.Hauteur += num;
				if (this.AttachedPlayer != null)
				{
					// In the air, the boss steers toward the attached player, or toward its own
					// spot when there is none.
					this.GoToPoint(this.AttachedPlayer.WrapperPosition2D, 2.5f, 0.3f);
				}
				else
				{
					this.GoToPoint(this.WrapperPosition2D, 2.5f, 0.3f);
				}
				if (this.force < 0f)
				{
					// goDown makes the descent animation and the kick trigger start only once per
					// jump. After that, the trigger follows the boss's local position.
					if (!this.goDown)
					{
						this.goDown = true;
						this.CharAnimator.Play("crushingJump_desc");
						this.KickTrigger.enabled = true;
					}
					this.KickTrigger.transform.localPosition = base.transform.localPosition;
				}
				if (this.force > -this.forceInitiale)
				{
					this.force -= Time.deltaTime * this.gravite;
				}
				else
				{
					this.force = -this.forceInitiale;
				}
			}
			break;
		}
		case 2:
			if (this.IsIdle || this.IsWalking)
			{
				// Landing restarts the jump cooldown and keeps the dash punch at least 0.8 s from
				// ready.
				this.timerCrushingJumpCD = this._crushingJumpCD;
				if (this.timerDashPunchCD < 0.8f)
				{
					this.timerDashPunchCD = 0.8f;
				}
				this.DefineWhatToDoNext();
				this.phaseSpecialMove = 0;
			}
			break;
		}
	}
}
