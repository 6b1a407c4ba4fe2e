using UnityEngine;

public class EnemyHit : StateMachineBehaviour {

    Rigidbody2D rigidBody;
    EnemyStateMachine enemy;

    /// <summary>
    /// Stagger state: clears action flags so the hit animation does not chain into walk or kick.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        enemy = animator.GetComponent<EnemyStateMachine>();

        enemy.PositionFrozen = true;
        animator.SetBool("hit", false);
        animator.SetBool("walk", false);
        animator.SetBool("kick", false);
        animator.SetBool("controllable", false);

        rigidBody = animator.transform.parent.GetComponent<Rigidbody2D>();

        animator.GetComponent<EnemyStateMachine>().currentState = EnemyStateMachine.Etat.Busy;
    }

    //OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (enemy.IsPaused) {
            return;
        }
        // Pushes the enemy away from its facing at one sixth of the base speed, scaled by frame
        // time.
        if (animator.GetBool("PositionRight")) {
            rigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 6, 0);
        } else {
            rigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 6, 0);
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Stops the push and gives control back on exit.
        rigidBody.velocity = Vector2.zero;
        animator.SetBool("controllable", true);
        enemy.PositionFrozen = false;
    }

}
