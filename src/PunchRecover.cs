using UnityEngine;

/// <summary>
/// Keeps the punching flag off for the whole recovery.
/// </summary>
public class PunchRecover : StateMachineBehaviour {
	private PlayableChar player;
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		this.player = animator.GetComponent<PlayableChar>();
	}

	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		player.IsPunching = false;
	}

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		player.IsPunching = false;
    }
}
