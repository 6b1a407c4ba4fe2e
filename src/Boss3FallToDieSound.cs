/*
 * On entering the death-fall state, it stops the music and plays the wrapper's audio/dieScream
 * source, if found. This happens only when the linker reports at most one remaining enemy, this
 * enemy's Life is at or below 0, and dontStopMusic is false.
 */
using UnityEngine;

public class Boss3FallToDieSound : StateMachineBehaviour
{
    EnemyStateMachine enemy;

    SoundManager soundManager;

    EnemiesToPlayersLinker linker;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        linker = Camera.main.GetComponent<CameraMoves>().linker;
        enemy = animator.GetComponent<EnemyStateMachine>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (linker.RemainingEnemies() <= 1 && enemy.Life <= 0 && enemy.dontStopMusic == false) {

            soundManager.musiqueAudioSource.Stop();
            Debug.Log("soundManager.musiqueAudioSource.Stop ()");
            // The slash-separated name is looked up as a hierarchy path under the wrapper's name.
            GameObject boss3dieGO = GameObject.Find(enemy.Wrapper.name + "/audio/dieScream");

            if (boss3dieGO != null) {
                boss3dieGO.GetComponent<AudioSource>().Play();
            }
            
        }


    }


}
