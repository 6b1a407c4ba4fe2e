/*
 * Animator state behaviour for the boss's idle state. Entering it marks the boss idle and not hit,
 * and clears block stun on player 1 and, with two active players, on player 2, so no player stays
 * stunned once the boss is idle. While it plays, Attack is turned back into MoveForward; leaving
 * clears IsIdle.
 */
using UnityEngine;

public class BossGeneralIdle : StateMachineBehaviour {
    private CameraMoves cameraMoves;
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
        bossGeneral.IsIdle = true;
        bossGeneral.IsHit = false;
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        cameraMoves.player1.BlockStun = false;
        if (cameraMoves.nbJoueursActifs == 2) {
            cameraMoves.player2.BlockStun = false;
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (bossGeneral.IsPaused) {
            return;
        }
        // Set on every unpaused frame because the boss's Update clears IsIdle when it starts a
        // special move.
        bossGeneral.IsIdle = true;
        if (bossGeneral.currentState == EnemyStateMachine.Etat.Attack) {
            bossGeneral.currentState = EnemyStateMachine.Etat.MoveForward;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral.IsIdle = false;
    }
}
