/*
 * Reads input during the jump startup animation. It writes a horizontal direction of -1, 0 or 1
 * and the facing into animator parameters, and raises the kick flag when kick or punch is pressed
 * while the controllable parameter is true.
 */
using UnityEngine;

public class JumpStartup : StateMachineBehaviour
{
	private Character character;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();
		animator.SetBool("walk", false);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (character.IsPaused) return;
		if (character.IsPlayer())
		{
			PlayableChar player = character.GetComponent<PlayableChar>();

			// Left is tested first here, so holding both keys gives -1; with neither key held,
			// PositionRight keeps its last value.
			if (player.enabled && player.globalDataManager.keyLeftIsPressed(player.playerActionSet))
			{
				animator.SetFloat("vitesseX", -1);
				animator.SetBool("PositionRight", false);

			}
			else if (player.enabled && player.globalDataManager.keyRightIsPressed(player.playerActionSet))
			{
				animator.SetFloat("vitesseX", 1);
				animator.SetBool("PositionRight", true);
			}
			else
			{
				animator.SetFloat("vitesseX", 0);
			}

			if (animator.GetBool("controllable"))
			{
				if (player.enabled && (player.globalDataManager.keyKickWasPressed(player.playerActionSet) || player.globalDataManager.keyPunchWasPressed(player.playerActionSet)))
				{
					animator.SetBool("kick", true);
				}
			}
		}
	}
}
