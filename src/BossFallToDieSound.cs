/*
 * When the boss enters this state with no life left, it stops the music and plays a die scream,
 * unless dontStopMusic is set.
 */
using UnityEngine;

public class BossFallToDieSound : StateMachineBehaviour {

	private EnemyStateMachine enemy;
	private SoundManager soundManager;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		enemy = animator.GetComponent<EnemyStateMachine>();
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		if(enemy.Life <=0){
			if(!enemy.dontStopMusic){
				soundManager.musiqueAudioSource.Stop ();
				Debug.Log("soundManager.musiqueAudioSource.Stop ()");
				// The scream source is looked up by path under the boss wrapper's audio child, and
				// nothing plays if it is absent.
				GameObject dieSound = GameObject.Find (enemy.Wrapper.name+"/audio/dieScream");
				if (dieSound != null) {
					dieSound.GetComponent<AudioSource> ().Play ();
				}
			}
		}
	}

}
