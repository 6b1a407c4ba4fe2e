/*
 * While this animator state runs, the character's wrapper moves 2 units per second horizontally:
 * rightward when its x scale is positive and leftward otherwise.
 */
using UnityEngine;

public class DoctorTalteriaWalk : StateMachineBehaviour {
    
    private CinematicChar talteria;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        talteria = animator.GetComponent<CinematicChar>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float vitesseX = talteria.Wrapper.transform.localScale.x > 0 ? Time.deltaTime * 2f : -Time.deltaTime * 2f;
        talteria.WrapperTranslate(vitesseX, 0, 0);
    }
}
