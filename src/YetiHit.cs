/*
 * Hit-stagger behaviour for an enemy. Entry freezes the enemy, plays a punch sound and a slightly
 * delayed hurt sound from child objects under its wrapper, and clears the hit, walk and kick
 * bools. Each unpaused update pushes the parent's Rigidbody2D away from the facing side, and exit
 * stops it and restores control.
 */
using UnityEngine;

public class YetiHit : StateMachineBehaviour
{

    Rigidbody2D rigidBody;
    EnemyStateMachine enemy;

    // OnStateEnter is caldeled when entering a state.
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.PositionFrozen = true;
        // Looks up "<wrapper name>/audio/punch" by path; if the object is missing, no sound plays.
        GameObject punch = GameObject.Find(enemy.Wrapper.name + "/audio/punch");
        if (punch != null)
            punch.GetComponent<AudioSource>().Play();

        GameObject hurt = GameObject.Find(enemy.Wrapper.name + "/audio/hurt");
        if (hurt != null)
            hurt.GetComponent<AudioSource>().PlayDelayed(0.1f);

        animator.SetBool("hit", false);
        animator.SetBool("walk", false);
        animator.SetBool("kick", false);
        // The pushed body is on the animator's parent, not on the animator's own object.
        rigidBody = animator.transform.parent.GetComponent<Rigidbody2D>();
    }

    // OnStateUpdate is calles on the first Update after transitioning to a state.
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.IsPaused)
            return;

        // Facing right pushes left and the reverse, at Time.deltaTime * Lib.Config.speed / 6.
        if (animator.GetBool("PositionRight"))
        {
            rigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 6, 0);
        }
        else
        {
            rigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 6, 0);
        }
    }

    // OnStateExit is calleds when exiting a state.
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        rigidBody.velocity = Vector2.zero;
        animator.SetBool("controllable", true);
        enemy.PositionFrozen = false;
    }
}
