/*
 * Each entry flips FirstPunch, so successive punches alternate between the paired punchLoopState
 * values picked in the recover state. On exit, a player still in block stun loses round(Attack *
 * 0.3 - 0.1) life; for example, Attack 10 gives 2.9, so 3.
 */
using UnityEngine;

public class BossGeneralPunchLoopActive : StateMachineBehaviour {
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
        bossGeneral.FirstPunch = !bossGeneral.FirstPunch;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if ((bossGeneral.AttachedPlayer != null) && (bossGeneral.AttachedPlayer.BlockStun)) {
            PlayableChar playerAttached = bossGeneral.AttachedPlayer;
            playerAttached.Life -= Mathf.RoundToInt(bossGeneral.Attack * 0.3f - 0.1f);
        }
    }
}
