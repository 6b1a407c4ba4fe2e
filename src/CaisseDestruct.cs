using UnityEngine;

/// <summary>
/// Leaving this state runs no code, unlike BidonDestruct, which destroys the object.
/// </summary>
public class CaisseDestruct : StateMachineBehaviour {

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
