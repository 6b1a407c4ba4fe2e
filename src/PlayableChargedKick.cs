using UnityEngine;

/// <summary>
/// Animator state behaviour for the charged kick: arms the kick hitbox and doubles the ground
/// trigger height for the length of the state.
/// </summary>
public class PlayableChargedKick : StateMachineBehaviour {
    private PlayableChar player;
    private Vector2 defaultGroundTriggerSize;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player = animator.GetComponent<PlayableChar>();
        player.KickTrigger.enabled = true;
        // The size is saved so exit restores it; entering twice without an exit would save the
        // already doubled size.
        defaultGroundTriggerSize = player.GroundTrigger.size;
        player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, player.GroundTrigger.size.y * 2);
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player.KickTrigger.enabled = false;
        player.IsAttackingKnockDown = false;
        player.IsAttackingToss = false;
        // Knock-down, toss and charge are all cleared on exit, so a charged kick never carries its
        // effects into the next state.
        player.ResetCharge();
        player.GroundTrigger.size = defaultGroundTriggerSize;
    }
}
