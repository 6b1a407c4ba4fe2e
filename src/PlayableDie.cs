using UnityEngine;

/// <summary>
/// Entered when the player dies: marks death, zeroes life and records the lost no-death bonus in
/// the save data.
/// </summary>
public class PlayableDie : StateMachineBehaviour {
    PlayableChar player;
    GlobalDataManager globalDataManager;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player = animator.GetComponent<PlayableChar>();
        this.player.IsDead = true;
        this.player.Life = 0;
        // Root motion is turned off so the death animation does not move the body.
        this.player.CharAnimator.applyRootMotion = false;
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        // Save data may be absent, in which case no bonus flag is touched.
        if (globalDataManager.currentSaveData != null)
        {
            // Any wrapper not named player1_wrapper is treated as player two.
            if (player.Wrapper.name == "player1_wrapper")
            {
                globalDataManager.currentSaveData.P1_NODEATH = false;
            }
            else
            {
                globalDataManager.currentSaveData.P2_NODEATH = false;
            }
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
 
    }
}
