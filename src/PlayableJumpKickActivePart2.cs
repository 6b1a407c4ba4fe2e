/*
 * Second active part of the jump kick. It enables the kick trigger with jump-kick damage, its own
 * part-two size and an offset mirrored for facing, and it cuts the ground trigger height to 0.25.
 * With cyborgColliderSize set, it reshapes the weapon's box collider and disables the kick
 * trigger. On exit it restores the character's default triggers.
 */
using UnityEngine;

public class PlayableJumpKickActivePart2 : StateMachineBehaviour {
	PlayableChar player;

    public bool cyborgColliderSize = false;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		player = animator.transform.parent.GetComponentInChildren<PlayableChar>();
        player.KickTrigger.enabled = true;
        player.Attack = player.jumpKickDamages;
        // Facing left negates x; an offset of (0.3, 0.1) becomes (-0.3, 0.1).
        if (player.PositionRight == true)
            player.KickTrigger.offset = player.jumpKickPart2Offset;
        else
            player.KickTrigger.offset = new Vector2(-player.jumpKickPart2Offset.x, player.jumpKickPart2Offset.y);
        player.KickTrigger.size = player.jumpKickPart2Size;
        this.player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, 0.25f);

        // Same box size as the first part but with a lower offset, y -0.14 instead of 0.04.
        if (cyborgColliderSize)
        {
            var box = player.GetComponentInChildren<Weapon>().GetComponent<BoxCollider2D>();
            box.offset = new Vector2(0.42f, -0.14f);
            box.size = new Vector2(0.46f, 0.32f);
            this.player.KickTrigger.enabled = false;
        }
    }

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// The weapon box reshaped above is not touched here.
		this.player.KickTrigger.offset = player.defaultKickTriggerOffset;
        this.player.KickTrigger.size = player.defaultKickTriggerSize;
        this.player.KickTrigger.enabled = false;
        this.player.GroundTrigger.size = player.defaultGroundTriggerSize;
    }
}
