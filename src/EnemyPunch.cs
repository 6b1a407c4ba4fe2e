/*
 * Each entry into the punch state uses up one step of ComboLength, re-arms the "punch" flag while
 * steps remain, and otherwise sets Busy. It enables the punch collider until exit and plays a
 * randomly chosen swish sound when the enemy has an audio component.
 */
using UnityEngine;

public class EnemyPunch : StateMachineBehaviour {

    BoxCollider2D punchCollider;
    EnemyStateMachine enemy;

    SoundManager soundManager;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        punchCollider = GameObject.Find(animator.transform.parent.name + "/punchTrigger").GetComponent<BoxCollider2D>();
        enemy = animator.GetComponent<EnemyStateMachine>();
        enemy.ComboLength--;
        if (enemy.ComboLength > 0) {
            animator.SetBool("punch", true);
        } else {
            animator.SetBool("punch", false);
            enemy.currentState = EnemyStateMachine.Etat.Busy;
        }
        punchCollider.enabled = true;
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		AbstractAudio enemyAA = enemy.GetComponentInChildren<AbstractAudio> ();

		if (enemyAA != null) {
			// The integer Random.Range excludes its upper bound, so any index of audioSwishes can
			// be chosen.
			soundManager.PlayDelayedSoundEffect(enemy.GetComponentInChildren<AbstractAudio>().soundFxManager.audioSwishes[Random.Range (0, enemyAA.soundFxManager.audioSwishes.Length)], 0f, 1f);
		}
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        punchCollider.enabled = false;

    }
}
