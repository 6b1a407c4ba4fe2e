using UnityEngine;

public class Boss6MissileExplosion : StateMachineBehaviour
{
    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The whole explosion object is destroyed once its animation state is left.
        Destroy(animator.gameObject);
    }
}
