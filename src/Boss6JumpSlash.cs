using UnityEngine;

/// <summary>
/// While the jump slash plays, the ground trigger's height is set to 0.4 with its width kept, and
/// the size saved on entry is restored on exit.
/// </summary>
public class Boss6JumpSlash : StateMachineBehaviour
{
    Boss6StateMachine boss6;
    Vector2 defaultGroundTriggerSize;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.GetComponent<Boss6StateMachine>();
        defaultGroundTriggerSize = boss6.GroundTrigger.size;
        boss6.GroundTrigger.size = new Vector2(boss6.GroundTrigger.size.x, 0.4f);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6.GroundTrigger.size = defaultGroundTriggerSize;
    }
}
