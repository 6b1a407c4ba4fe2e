/*
 * Swaps the attached PlayableChar into kick mode while the active kick state plays. On entry it
 * saves the current Attack, applies kick damage, sets the attack flags, and turns on the kick
 * hitbox mirrored to the facing side. On exit it undoes these, using the player and saved damage
 * captured at entry.
 */
using UnityEngine;

public class KickActive : StateMachineBehaviour
{
    private PlayableChar player;
    private int defaultDamage;
    //  OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player = animator.gameObject.GetComponent<PlayableChar>();
        player.IsAttackingToss = true;
        // Kept so OnStateExit can put back the damage the kick replaces.
        defaultDamage = player.Attack;
        player.Attack = player.kickDamages;
        player.IsAttackingKnockDown = true;
        player.KickTrigger.enabled = true;

        player.KickTrigger.size = player.defaultKickTriggerSize;
        // The sign of scale x gives facing. For a left-facing player an offset of (0.5, 0.2)
        // becomes (-0.5, 0.2).
        if (player.transform.localScale.x > 0)
        {
            player.KickTrigger.offset = player.defaultKickTriggerOffset;
        }
        else
        {
            player.KickTrigger.offset = new Vector2(-player.defaultKickTriggerOffset.x, player.defaultKickTriggerOffset.y);
        }

        player.HurtBoxTrigger.offset = player.PositionRight ? new Vector2(-0.15f, player.HurtBoxTrigger.offset.y) : new Vector2(0.15f, player.HurtBoxTrigger.offset.y);
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player.IsAttackingToss = false;
        player.IsAttackingKnockDown = false;
        // This resets x to 0, not to the value it had before entry.
        player.HurtBoxTrigger.offset = new Vector2(0, player.HurtBoxTrigger.offset.y);
        player.KickTrigger.enabled = false;
        player.Attack = defaultDamage;
    }

}
