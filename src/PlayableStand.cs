using UnityEngine;

/// <summary>
/// Idle state: puts the wrapper on layer 12 and clears attack flags on exit.
/// </summary>
public class PlayableStand : StateMachineBehaviour {
	private PlayableChar player;
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		player = animator.GetComponent<PlayableChar>();
        player.Wrapper.layer = 12;
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		this.player.IsControllable = true;
		this.player.IsFalling = false;
		this.player.IsPunching = false;
		this.player.IsKicking = false;
		// Without an action set there is no input to read, so the walk check is skipped.
		if (player.playerActionSet != null)
        {
			if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet) ||
				player.globalDataManager.keyRightIsPressed(player.playerActionSet) ||
				player.globalDataManager.keyUpIsPressed(player.playerActionSet) ||
				player.globalDataManager.keyDownIsPressed(player.playerActionSet))
            {
				player.IsWalking = true;
			}
		}
    }
}
