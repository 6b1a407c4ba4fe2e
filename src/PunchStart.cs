using UnityEngine;

/// <summary>
/// Start of a punch chain: clears buffered inputs and combo, then buffers new presses.
/// </summary>
public class PunchStart : StateMachineBehaviour {
	private PlayableChar player;
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		this.player = animator.GetComponent<PlayableChar>();
		this.player.CanCombo = false;
		// Punch, walk and kick flags are cleared so presses made before this state cannot start
		// the next hit.
		animator.SetBool ("punch", false);
		animator.SetBool ("walk", false);
		animator.SetBool ("kick", false);
	}

	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (player.IsPaused)
		{
			return;
		}
		if (player.globalDataManager.keyPunchWasPressed(player.playerActionSet) && animator.GetBool("controllable"))
		{
			animator.SetBool("punch", true);
		}

		if (player.globalDataManager.keyKickWasPressed(player.playerActionSet) && animator.GetBool("controllable"))
		{
			animator.SetBool("kick", true);
		}
	}
}
