using UnityEngine;

/// <summary>
/// Drives the rasta's slide attack while this animator state runs. On enter it arms the kick
/// trigger and makes the ground trigger taller so it meets more colliders. On each unpaused frame
/// it checks every obstacle and wall, and if one touches the slide it is stopped early. Both an
/// early stop and a normal exit restore the ground trigger size stored on enter.
/// </summary>
public class RastaGlissadeTriggerAdjustement : StateMachineBehaviour
{
    private RastaStateMachine enemy;
    private Vector2 defaultGroundTriggerSize;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<RastaStateMachine>();
        enemy.IsAttackingKnockDown = true;
        enemy.AttackTurnPlayer = true;
        // Stored before it is enlarged so that exit and endGlissade can put the original size
        // back.
        defaultGroundTriggerSize = enemy.GroundTrigger.size;
        enemy.KickTrigger.enabled = true;
        enemy.GroundTrigger.size = new Vector2(enemy.GroundTrigger.size.x, 0.4f); // modification de la taille du groundTrigger pour avoir plus de collisions
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.IsPaused) { return; }
        // Re-enabled every frame so the kick stays able to hit for the whole slide even if
        // something else turns it off.
        enemy.KickTrigger.enabled = true;
        // Verification d'une intention d'annulation de glissade
        foreach (GameObject currentObs in GameObject.FindGameObjectsWithTag("obstacle"))
        {
            endGlissade(currentObs);
        }
        // Walls on both sides are checked as well as obstacles; the tag lookups are repeated on
        // every frame.
        foreach (GameObject wallLeft in GameObject.FindGameObjectsWithTag("wallLeft"))
        {
            endGlissade(wallLeft);
        }
        foreach (GameObject wallRight in GameObject.FindGameObjectsWithTag("wallRight"))
        {
            endGlissade(wallRight);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy.GroundTrigger.size = defaultGroundTriggerSize;
        enemy.KickTrigger.enabled = false;
        enemy.IsAttackingKnockDown = false;
        enemy.AttackTurnPlayer = false;

    }

    private void endGlissade(GameObject colliderGO)
    {
        BoxCollider2D collider = colliderGO.GetComponent<BoxCollider2D>();
        if (enemy.FullGroundTrigger.IsTouching(collider))
        {
            Debug.Log("endGlissade: "+colliderGO);
            // The reset below repeats OnStateExit and also unfreezes the enemy, starts the slide
            // cooldown and sends it back to walking forward at phase 0.
            enemy.CharAnimator.Play("standUp");
            enemy.GroundTrigger.size = defaultGroundTriggerSize;
            enemy.KickTrigger.enabled = false;
            enemy.IsAttackingKnockDown = false;
            enemy.AttackTurnPlayer = false;
            enemy.PositionFrozen = false;
            enemy.IsPerformingGlissade = false;
            enemy.AddCDToGlissade();
            enemy.currentState = EnemyStateMachine.Etat.MoveForward;
            enemy.ReinitPhase();
        }
    }
}
