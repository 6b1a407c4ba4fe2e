/*
 * When the meteor call animation state ends, the boss picks its next action and clears the
 * meteorCall animator flag, which lets the skill checks accept a new skill.
 */
using UnityEngine;


//Script permettant de gérer l'appel de météorie

public class FinalBossMeteorCallBehavior : StateMachineBehaviour {

    FinalBossStateMachine finalBoss;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        finalBoss = animator.GetComponent<FinalBossStateMachine>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss.DefineWhatToDoNext();
        finalBoss.MeteorCall = false;
    }
}
