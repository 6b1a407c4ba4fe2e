/*
 * Keeps the boss's fall sprite in step with its height: the airborne sprite while Hauteur is above
 * zero, the ground sprite once it lands. Leaving the state removes the forced sprite.
 */
using UnityEngine;

public class FinalBossFallFromAir : StateMachineBehaviour
{

    private FinalBossStateMachine finalBoss;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.GetComponent<FinalBossStateMachine>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        // While paused, whichever sprite was last forced stays in place.
        if (finalBoss.IsPaused)
        {
            return;
        }

        if (finalBoss.Hauteur > 0f)
        {
            finalBoss.ForceAirFallSprite();
        }
        else
        {
            finalBoss.ForceGroundFallSprite();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss.RemoveForceSprite();
    }
}
