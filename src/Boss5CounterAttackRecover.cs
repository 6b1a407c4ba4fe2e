/*
 * Leaving the counter-attack recovery undoes what the startup state set: the boss is unfrozen, can
 * be hit again and uses root motion. The counter and parry flags are then cleared, the boss
 * chooses its next action, and control is restored last.
 */
using UnityEngine;

public class Boss5CounterAttackRecover : StateMachineBehaviour
{
    Boss5StateMachine boss5;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss5 = animator.GetComponent<Boss5StateMachine>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss5.PositionFrozen = false;
        boss5.HurtBoxTrigger.enabled = true;
        boss5.IsPerformingCounterAttack = false;
        boss5.IsPerformingParry = false;
        boss5.CharAnimator.applyRootMotion = true;

        boss5.DefineWhatToDoNext();

        boss5.IsControllable = true;
       
    }
}
