/*
 * Turns the enemy's punch into the uppercut for as long as this animator state runs. The hurt box
 * is turned off and the punch trigger is resized, raised and given the uppercut damage. On exit
 * the normal punch trigger and attack value come back.
 */
using UnityEngine;

public class PrisonnierUppercut : StateMachineBehaviour
{
    private PrisonnierStateMachine prisonnier;
    private int defaultAttack;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        prisonnier = animator.GetComponent<PrisonnierStateMachine>();
        prisonnier.HurtBoxTrigger.enabled = false;
        prisonnier.PunchTrigger.enabled = true;
        // The current attack is saved so OnStateExit can restore it after the uppercut damage
        // replaces it.
        defaultAttack = prisonnier.Attack;
        prisonnier.Attack = prisonnier._uppercutDamages;
        prisonnier.PunchTrigger.size = new Vector2(0.12f, 0.29f);
        prisonnier.PunchTrigger.offset = (prisonnier.PunchTrigger.offset.x < 0) ? new Vector2(-0.27f, 1.09f) : new Vector2(0.27f, 1.09f);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (prisonnier.IsPaused) { return; }
        // Reapplied on every unpaused frame so the raised offset holds for the whole state, while
        // its x sign still follows the facing.
        prisonnier.PunchTrigger.offset = (prisonnier.PunchTrigger.offset.x < 0) ? new Vector2(-0.27f, 1.09f) : new Vector2(0.27f, 1.09f);
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        prisonnier.HurtBoxTrigger.enabled = true;
        prisonnier.PunchTrigger.enabled = false;
        // Clearing the flag stops the animator from entering the uppercut again once this state
        // ends.
        prisonnier.IsPerformingUppercut = false;
        prisonnier.Attack = defaultAttack;
        prisonnier.PunchTrigger.size = new Vector2(0.3f, 0.1f);
        prisonnier.PunchTrigger.offset = (prisonnier.PunchTrigger.offset.x < 0) ? new Vector2(-0.42f, 0.91f) : new Vector2(0.42f, 0.91f);
    }
}
