using UnityEngine;

public class GoCrazyCopterBehavior : StateMachineBehaviour {

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Clearing go on exit releases the wait loop in CrazycopterHomeWrapper so its loopTime
        // wait can start.
        animator.SetBool("go", false);
	}
}
