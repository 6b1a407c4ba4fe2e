using UnityEngine;

/// <summary>
/// Plays a throw sound when the knife-throw animation starts. When it ends, the enemy goes back to
/// moving forward.
/// </summary>
public class ThrowKnife : StateMachineBehaviour
{
    private EnemyStateMachine enemy;
    public AudioClip throwSwish;
    private SoundManager soundManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<EnemyStateMachine>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundManager.PlayDelayedSoundEffect(throwSwish, 0, 1);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy.CharAnimator.SetBool("throw", false);
        enemy.currentState = EnemyStateMachine.Etat.MoveForward;
        // The exact-type check matches only BrigandStateMachine itself, and only it gets its
        // projectileCD set to 2.
        if (enemy.GetType() == typeof(BrigandStateMachine))
        {
            BrigandStateMachine brigand = (BrigandStateMachine)enemy;
            brigand.projectileCD = 2;
        }
    }
}
