/*
 * Active part of the jump kick. On entry it enables the kick trigger with jump-kick damage, offset
 * and size, cuts the ground trigger height to 0.25 and plays a random swish. With
 * cyborgColliderSize set, the weapon child's box collider is reshaped instead and the kick trigger
 * is left off. On exit both triggers go back to the character's defaults.
 */
using UnityEngine;

public class PlayableJumpKickActive : StateMachineBehaviour {
	private PlayableChar player;
    SoundManager soundManager;
    /// <summary>
    /// Set per animator state in the inspector. When true, the hit area is the weapon's box
    /// collider rather than the kick trigger.
    /// </summary>
    public bool cyborgColliderSize = false;
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		this.player = animator.transform.parent.GetComponentInChildren<PlayableChar>();

        this.player.KickTrigger.enabled = true;
        this.player.Attack = player.jumpKickDamages;
        // The offset is used as stored, with no mirroring for facing, unlike in
        // PlayableJumpKickActivePart2 and PlayableDiveKick.
        this.player.KickTrigger.offset = player.jumpKickOffset;
        this.player.KickTrigger.size = player.jumpKickSize;
        this.player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, 0.25f);

        this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        var soundManagerFX = GameObject.Find("GuardianSoundFXManager").GetComponent<SoundFXManager>();
        // Random.Range with integers excludes the upper bound, so any index of audioSwishes can be
        // picked.
        soundManager.PlayDelayedSoundEffect(soundManagerFX.audioSwishes[Random.Range(0, soundManagerFX.audioSwishes.Length)], 0, 1);
            
        if (cyborgColliderSize)
        {
            var box = player.GetComponentInChildren<Weapon>().GetComponent<BoxCollider2D>();
            box.offset = new Vector2(0.42f, 0.04f);
            box.size = new Vector2(0.46f, 0.32f);
            this.player.KickTrigger.enabled = false;
        }
    }

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Only the kick and ground triggers are restored here; the weapon box set above keeps its
        // values.
        this.player.KickTrigger.offset = player.defaultKickTriggerOffset;
        this.player.KickTrigger.size = player.defaultKickTriggerSize;
        this.player.KickTrigger.enabled = false;
        this.player.GroundTrigger.size = player.defaultGroundTriggerSize;
    }
}
