using UnityEngine;

public class BidonDestruct : StateMachineBehaviour {
	
	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Destroys the whole object when the animator leaves this state.
        Destroy(animator.gameObject);
	}
}
