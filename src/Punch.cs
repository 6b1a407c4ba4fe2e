/*
 * Runs one punch state. Entry enables and resets the punch trigger with punch damage, speeds up
 * the animator under fury, shifts the body collider 0.1 toward the facing side and makes the
 * ground trigger 1.5× taller. It also plays a swish. Each unpaused frame, punch or kick presses
 * made while controllable are stored in animator bools so the moves can chain. Exit undoes the
 * collider shift, animator speed and ground trigger, sets punchRecover to 0.3, clears the kick
 * flag and disables the trigger.
 */
using UnityEngine;

public class Punch : StateMachineBehaviour
{
    private PlayableChar player;
    /// <summary>
    /// Written to the animator's "punchRecover" float on exit.
    /// </summary>
    private float recoverTime = 0.3f;
    private BoxCollider2D playerCollider;
    SoundManager soundManager;
    /// <summary>
    /// Saved on each entry so exit can return the size from before the punch; a height of 0.2
    /// becomes 0.3 during the punch.
    /// </summary>
    private Vector2 defaultGroundTriggerSize;
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.player = animator.GetComponent<PlayableChar>();
        this.player.PunchTrigger.enabled = true;
        this.player.PunchTrigger.offset = player.defaultPunchTriggerOffset;
        this.player.PunchTrigger.size = player.defaultPunchTriggerSize;
        if (player.FuryActivated)
            animator.speed *= player.furyAttackSpeedModifier;
        this.player.Attack = player.punchDamages;
        playerCollider = player.GetComponent<BoxCollider2D>();
        // Offset x is +0.1 when facing right and -0.1 otherwise; y is kept.
        playerCollider.offset = player.PositionRight == true ? new Vector2(0.1f, playerCollider.offset.y) : new Vector2(-0.1f, playerCollider.offset.y);
        defaultGroundTriggerSize = player.GroundTrigger.size;
        player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, player.GroundTrigger.size.y * 1.5f);

        this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        var soundManagerFX = GameObject.Find("GuardianSoundFXManager").GetComponent<SoundFXManager>();
        soundManager.PlayDelayedSoundEffect(soundManagerFX.audioSwishes[Random.Range(0, soundManagerFX.audioSwishes.Length)], 0, 1);
    }


    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (player.IsPaused)
        {
            return;
        }
		// The gate is the animator's own "controllable" bool, not the character's IsControllable.
		if (player.globalDataManager.keyPunchWasPressed(player.playerActionSet) && animator.GetBool("controllable"))
        {
            animator.SetBool("punch", true);
        }

		if (player.globalDataManager.keyKickWasPressed(player.playerActionSet) && animator.GetBool("controllable"))
        {
            animator.SetBool("kick", true);
        }
    }


    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerCollider.offset = new Vector2(0f, playerCollider.offset.y);
        // Reset to 1 whether or not fury changed it.
        animator.speed = 1;
        animator.SetFloat("punchRecover", recoverTime);
        animator.SetBool("kick", false);
        this.player.PunchTrigger.enabled = false;
        player.GroundTrigger.size = defaultGroundTriggerSize;
    }
}
