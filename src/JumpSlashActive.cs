/*
 * While the jump slash is active the ground trigger is 1.5 times taller, so 0.2 becomes 0.3. Exit
 * restores defaultGroundTriggerSize rather than the size seen on entry.
 */
using UnityEngine;

public class JumpSlashActive : StateMachineBehaviour
{
    private PlayableChar player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player = animator.GetComponent<PlayableChar>();
        player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, player.GroundTrigger.size.y * 1.5f);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player.GroundTrigger.size = player.defaultGroundTriggerSize;
    }
}
