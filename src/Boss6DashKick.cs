/*
 * Runs a 0.35-second dash kick: entry sets a 15-damage knockdown attack and reshapes the kick
 * trigger, each frame drives horizontal speed, and exit restores the trigger and lets the state
 * machine pick the next action.
 */
using UnityEngine;

public class Boss6DashKick : StateMachineBehaviour {
	Boss6StateMachine boss6;
	Vector2 kickTriggerSizeAtStart;
	Vector2 kickTriggerOffsetAtStart;
	BoxCollider2D kickTrigger;
	float duration;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		duration = 0.35f;
		boss6 = animator.GetComponent<Boss6StateMachine>();

		boss6.IsKicking = false;

		boss6.IsAttackingKnockDown = true;
		boss6.Attack = 15;
		// The hurt box shifts 0.25 away from the facing side; exit recentres it.
		boss6.HurtBoxTrigger.offset = boss6.PositionRight ? new Vector2(-0.25f, boss6.HurtBoxTrigger.offset.y) : new Vector2(0.25f, boss6.HurtBoxTrigger.offset.y);

		// récupérations trigger knickTrigger
		kickTrigger = GameObject.Find(animator.transform.parent.name + "/kickTrigger").GetComponent<BoxCollider2D>();
		// The trigger's own offset and size are saved so exit can undo this kick shape.
		kickTriggerOffsetAtStart = kickTrigger.offset;
		kickTriggerSizeAtStart = kickTrigger.size;
		kickTrigger.offset = new Vector2(0.44f, 0.71f);
		kickTrigger.size = new Vector2(0.62f, 0.12f);
		kickTrigger.enabled = true;
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (boss6.IsPaused)
			return;

		duration -= Time.deltaTime;

		boss6.VitesseY = 0f;
		// Set every frame at three times the configured speed, so once time runs out it is still
		// set here and then zeroed below.
		boss6.VitesseX = boss6.PositionRight ? Lib.Config.speed*3f : -Lib.Config.speed*3f;

		if (duration <= 0f) {
			// Once time runs out, a boss carrying any weapon other than GROUND jumps straight to
			// weapon_jump_recover.
			if (boss6.WeaponCarried != GlobalDataManager.Weapon.GROUND) {
				animator.Play("weapon_jump_recover");
			}
			boss6.VitesseX = 0f;
		}
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss6.HurtBoxTrigger.offset = new Vector2(0, boss6.HurtBoxTrigger.offset.y);
		kickTrigger.offset = kickTriggerOffsetAtStart;
		kickTrigger.size = kickTriggerSizeAtStart;
		kickTrigger.enabled = false;

		// DashState 0 makes Boss6DetectionHandler go back to normal attack detection instead of
		// flagging kicks.
		boss6.DashState = 0;
		boss6.IsKicking = false;
		boss6.DefineWhatToDoNext();
		boss6.PositionFrozen = false;
	}
}
