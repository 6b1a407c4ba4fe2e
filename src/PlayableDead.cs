/*
 * While the character sits in the dead animator state, its hurt box, wrapper collider and both
 * rigid bodies are switched off, and OnStateExit switches them back on. Each frame in the state it
 * checks whether lives and continues are both spent. If they are, it sends the game over through
 * the camera's linker in a two-player game, or through the character itself in a one-player game,
 * and then marks the character as over.
 */
using UnityEngine;

public class PlayableDead : StateMachineBehaviour {
    GlobalDataManager globalDataManager;
    PlayableChar player;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player = animator.GetComponent<PlayableChar>();
        // Found by name on each entry, and OnStateUpdate reads the save data through this
        // reference, so entry must run before any update.
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        player.HurtBoxTrigger.enabled = false;
        player.WrapperCollider.enabled = false;
        player.RigidBody.simulated = false;
        player.AnimatorRigidBody.simulated = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Both counters must be at or below zero; for example Lifes 0 with Continues 1 leaves
        // everything unchanged.
        if(player.Lifes <= 0)
        {
            if(player.Continues <= 0)
            {
                // This branch does not test the GameOver flag, so the linker is called on every
                // frame the state runs.
                if(globalDataManager.currentSaveData.Nb_players == 2)
                {
                    Camera.main.GetComponent<CameraMoves>().linker.PlayerGameover(player);
                }
                else if (!this.player.GameOver)
                {
                    if(globalDataManager.currentSaveData.Nb_players == 1)
                        this.player.ActivateGameOver();
                }
                this.player.GameOver = true;
            }
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Restores exactly the four parts that OnStateEnter switched off.
        player.HurtBoxTrigger.enabled = true;
        player.WrapperCollider.enabled = true;
        player.RigidBody.simulated = true;
        player.AnimatorRigidBody.simulated = true;
    }
}
