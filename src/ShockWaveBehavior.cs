using UnityEngine;

//Script permettant de gérer l'apparence de la ShockWave en fonction de la phase dans laquelle est le boss


public class ShockWaveBehavior : StateMachineBehaviour
{
	FinalBossStateMachine finalBoss;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finalBoss = GameObject.Find("finalBoss_wrapper").GetComponentInChildren<FinalBossStateMachine>();

		// The wave grows with the phase: 0.7, 1, then 1.5. Any other phase keeps the current
		// scale.
		switch (finalBoss.Palier)
		{
			case 1:
				animator.transform.localScale = new Vector3(0.7f, 0.7f, 1);
				break;

			case 2:
				animator.transform.localScale = new Vector3(1, 1, 1);
				break;

			case 3:
				animator.transform.localScale = new Vector3(1.5f, 1.5f, 1);
				break;
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Clears the flag so that the wave plays only once for each shockwave.
		animator.SetBool("shockWave", false);
	}
}
