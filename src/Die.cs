using UnityEngine;

public class Die : StateMachineBehaviour {

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// Entering the die state drops control and the fall flag, so no input or fall logic can
		// move the character out of it.
		animator.SetBool ("controllable",false);
		animator.SetBool ("die",true);
		animator.SetBool ("fall",false);

	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
	}

}
