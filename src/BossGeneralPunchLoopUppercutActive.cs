/*
 * When the uppercut state ends and the attached player is still in block stun, the player takes
 * the boss's full Attack as damage. The player is then released from block stun, RemoveForceSprite
 * is called on them, and they are set falling.
 */
using UnityEngine;

public class BossGeneralPunchLoopUppercutActive : StateMachineBehaviour {
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if ((bossGeneral.AttachedPlayer != null) && (bossGeneral.AttachedPlayer.BlockStun)) {
            PlayableChar playerAttached = bossGeneral.AttachedPlayer;
            playerAttached.Life -= bossGeneral.Attack;
            playerAttached.BlockStun = false;
            playerAttached.RemoveForceSprite();
            playerAttached.IsFalling = true;
        }
    }
}
