using UnityEngine;

//Classe qui détermine le comportement du boss2 lors de son attaque dans la phase1
public class Boss2Throw : StateMachineBehaviour
{
    Boss2StateMachine boss2;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss2 = animator.GetComponent<Boss2StateMachine>();
        // The boss does not move while throwing.
        boss2.PositionFrozen = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss2.PositionFrozen = false;
        // Clearing IsPunching here stops the same attack from being entered again.
        boss2.IsPunching = false;
    }

}
