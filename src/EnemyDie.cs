/*
 * Handles an enemy's death animator state. On entry it grants fury to the players, credits a kill
 * streak or a 200-point score, and removes the enemy from the EnemiesToPlayersLinker. While the
 * state runs it holds the enemy in Busy. On exit it marks the wrapper dead and destroys it.
 */
using UnityEngine;

public class EnemyDie : StateMachineBehaviour {

    EnemyStateMachine stateMachine;

    GlobalDataManager globalDataManager;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        stateMachine = animator.GetComponent<EnemyStateMachine>();
        PlayableChar player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        if (globalDataManager.currentSaveData.Name == "modeChampion") {
            // In champion mode fury is boosted: difficulty 2 gives FuryGiven times 1.6 (1.1 +
            // 2/4).
            player1.FuryPoints += stateMachine.FuryGiven * (1.1f + globalDataManager.modeChampionCurrentDifficulty / 4f);
        } else {
            player1.FuryPoints += stateMachine.FuryGiven;
        }
        // A kill raises the streak and resets its buffer timer; a touch without the kill gives
        // score instead.
        if (stateMachine.p1KilledMe) {
            player1.KillingSerie++;
            player1.killingSerieBufferTimer = 0;
        } else if (stateMachine.p1TouchedMe) {
            player1.Score += 200;
        }        
        // The cap of 200 is applied after the boost, so champion bonuses cannot exceed it.
        if (player1.FuryPoints > 200) {
            player1.FuryPoints = 200;
        } 
        if (globalDataManager.currentSaveData.Nb_players == 2) {
            PlayableChar player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
            // Player 2 receives unscaled fury in every mode.
            player2.FuryPoints += stateMachine.FuryGiven;
            if (player2.FuryPoints > 200) {
                player2.FuryPoints = 200;
            }
            if (stateMachine.p2KilledMe) {
                player2.KillingSerie ++;
                player2.killingSerieBufferTimer = 0;
            } else if (stateMachine.p2TouchedMe) {
                player2.Score += 200;
            }
        }
        Camera.main.GetComponent<EnemiesToPlayersLinker>().RemoveEnemy(stateMachine);
    }

    //OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        stateMachine.currentState = EnemyStateMachine.Etat.Busy;
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.transform.parent.GetComponent<EnemyWrapper>().dead = true;
        Destroy(stateMachine.Wrapper.gameObject);
    }
}
