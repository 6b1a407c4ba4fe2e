/*
 * Brings a character back. On entry it clears the killed-enemy list through the camera linker and
 * revives the character with invincibility and visible renderers. It then spends a life, or a
 * continue when no lives remain, and refills Life and FuryPoints to 200. On exit it returns
 * control, re-enables the ground and wrapper colliders, resets the fall state, rebalances enemies
 * between players and resumes walking if a direction key is held.
 */
using UnityEngine;

public class PlayableRespawn : StateMachineBehaviour {
    PlayableChar player;
    GlobalDataManager globalDataManager;
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        // Clears the list now and schedules another clear after 0.5.
        Camera.main.GetComponent<CameraMoves>().linker.ClearKilledEnnemies();
        Camera.main.GetComponent<CameraMoves>().linker.PlanToClearKilledEnnemies(0.5f);
        player = animator.GetComponent<PlayableChar>();
        player.IsDead = false;
        player.IsDying = false;
        player.Invincible = true;
        player.CharRenderer.enabled = true;
        player.ShadowRenderer.enabled = true;
        // For example, Lifes 2 becomes 1. Lifes 0 spends a continue and refills Lifes to
        // LifesPerContinue.
        if (player.Lifes > 0)
        {
            player.Lifes--;
        }
        else
        {
            player.Continues--;
            // Save data may be null. A wrapper named "player1_wrapper" counts as player one, and
            // any other name as player two.
            if (globalDataManager.currentSaveData != null)
            {
                if (player.Wrapper.name == "player1_wrapper")
                {
                    globalDataManager.currentSaveData.P1_NOCONTINUE = false;
                }
                else
                {
                    globalDataManager.currentSaveData.P2_NOCONTINUE = false;
                }
            }
            player.Lifes = player.LifesPerContinue;
        }
        // 200 is the same cap that PlayableWrapper applies to life and fury pickups.
        player.Life = 200;
        player.FuryPoints = 200;
    }
    
    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player.IsControllable = true;
        player.IsFalling = false;
        player.IsRespawning = false;
        player.FullGroundTrigger.enabled = true;
        player.WrapperCollider.enabled = true;
        player.FallingIntoAcidPhase = 0;
        player.ForcedProfondeur = 0;
        // While the character is still invincible, the animator's rigid body stays out of physics.
        if (player.Invincible)
            player.CharAnimator.GetComponent<Rigidbody2D>().simulated = false;
        // Rebalancing runs both before and after the attackers of both players are reassigned.
        Camera.main.GetComponent<EnemiesToPlayersLinker>().RebalanceInactiveEnemies();
        Camera.main.GetComponent<EnemiesToPlayersLinker>().ReassignAttackingPlayer1();
        Camera.main.GetComponent<EnemiesToPlayersLinker>().ReassignAttackingPlayer2();
        Camera.main.GetComponent<EnemiesToPlayersLinker>().RebalanceInactiveEnemies();
        // A direction held through the respawn resumes walking without a new press.
        if (player.globalDataManager.keyLeftIsPressed(player.playerActionSet) ||
			player.globalDataManager.keyRightIsPressed(player.playerActionSet) ||
			player.globalDataManager.keyUpIsPressed(player.playerActionSet) ||
			player.globalDataManager.keyDownIsPressed(player.playerActionSet))
        {
            player.IsWalking = true;
        }
    }
}
