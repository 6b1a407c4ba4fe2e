/*
 * Animator state behaviour for one meteor. While the state plays, the meteor's local height is
 * copied from the animator float hauteur each frame, and leaving the state destroys the meteor
 * object.
 */
using UnityEngine;

//Script gerant l'explosion de la météorie

public class MeteorExplosionBehavior : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.applyRootMotion = true;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.transform.localPosition = new Vector3(animator.transform.localPosition.x, animator.GetFloat("hauteur"), animator.transform.localPosition.z);   // position météore
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Destroy(animator.gameObject);   // destruction des météores
    }
}
