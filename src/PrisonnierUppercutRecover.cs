using UnityEngine;

/// <summary>
/// When the uppercut recovery animation ends, the enemy is asked to choose its next action.
/// </summary>
public class PrisonnierUppercutRecover : StateMachineBehaviour
{
    private PrisonnierStateMachine prisonnier;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Cached on enter because OnStateExit receives no component of its own to use.
        prisonnier = animator.GetComponent<PrisonnierStateMachine>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        prisonnier.DefineWhatToDoNext();
    }
}
