using UnityEngine;

/// <summary>
/// Parry state: keeps the boss in place, then on exit picks the next action and closes the parry
/// trigger.
/// </summary>
public class Boss5Parry : StateMachineBehaviour {
	Boss5StateMachine boss5;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5 = animator.GetComponent<Boss5StateMachine>();

		boss5.PositionFrozen = true;
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		boss5.PositionFrozen = false;
		// The body left physics when the parry began; the counter attack needs it back to land.
		boss5.RigidBody.simulated = true;
		boss5.DefineWhatToDoNext();

		boss5.ParryTrigger.enabled = false;

		boss5.IsControllable = true;
	}
}
