/*
 * A state machine behaviour that holds the attackKnockDown bool true while its state is active: it
 * sets the bool on enter and clears it on exit.
 */
using UnityEngine;

public class KnockDownAttack : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("attackKnockDown", true);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("attackKnockDown", false);
	}
}
