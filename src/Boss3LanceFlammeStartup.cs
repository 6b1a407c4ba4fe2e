/*
 * Starts boss 3's flame attack. It turns off physics, makes the boss invincible and frozen, sets
 * SpecialMove, clears the slide flag and plays flameSound if assigned. On exit it restores physics
 * and clears invincibility but leaves PositionFrozen set, which Boss3LanceFlammeActive's exit
 * clears.
 */
using UnityEngine;

public class Boss3LanceFlammeStartup : StateMachineBehaviour
{
    Boss3StateMachine boss3;

    public AudioClip flameSound;
    SoundManager soundManager;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3 = animator.GetComponent<Boss3StateMachine>();
        boss3.RigidBody.simulated = false;
        boss3.Invincible = true;
        boss3.PositionFrozen = true;
        boss3.currentState = EnemyStateMachine.Etat.SpecialMove;
        boss3.IsPerformingGlissade = false;

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (flameSound != null)
        {
            soundManager.PlayDelayedSoundEffect(flameSound, 0, 1);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3.RigidBody.simulated = true;
        boss3.Invincible = false;
    }
}
