using UnityEngine;

/// <summary>
/// Keeps the enemy's hurt box off during the uppercut startup. The uppercut state turns it off
/// again on its own enter.
/// </summary>
public class PrisonnierUppercutStartup : StateMachineBehaviour
{
    private PrisonnierStateMachine prisonnier;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        prisonnier = animator.GetComponent<PrisonnierStateMachine>();
        prisonnier.HurtBoxTrigger.enabled = false;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        prisonnier.HurtBoxTrigger.enabled = true;
    }
}
