using UnityEngine;

//Script servant à gérer l'animation de la seringue qui doit apparaitre dans le ciel durant l'animation du drogage


public class FinalBossSeringue : StateMachineBehaviour
{
	/// <summary>
	/// Clears the throw flag set by the state machine, so the syringe animation does not start
	/// again at once.
	/// </summary>
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("throw", false);
	}
}
