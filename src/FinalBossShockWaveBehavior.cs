using UnityEngine;

//Script permettant de gérer les propriétés d'une attaque en shockwave (jauge qui monte autour du final boss (quête du froid))


public class FinalBossShockWaveBehavior : StateMachineBehaviour
{
	/// <summary>
	/// Animator state for the shockwave attack; it returns control and clears the trigger on exit.
	/// </summary>
	FinalBossStateMachine finalBoss;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finalBoss = animator.GetComponent<FinalBossStateMachine>();
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The shockwave flag stays set until the next action is chosen, which keeps the boss
		// invincible until then.
		finalBoss.DefineWhatToDoNext();
		finalBoss.ShockWave = false;
	}
}
