/*
 * Picks what follows each punch of the chain by writing punchLoopState and counting PunchLoop
 * down. 0 ends the chain. 1 or 2 are used while more than 4 punches remain (6 with fury), and 4 or
 * 5 below that, chosen by FirstPunch. 3 is used when one is left.
 */
using UnityEngine;

public class BossGeneralPunchLoopRecover : StateMachineBehaviour {
    private BossGeneralStateMachine bossGeneral;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        bossGeneral = animator.GetComponent<BossGeneralStateMachine>();

        int FuryPunch = bossGeneral.IsFuryOn ? 2 : 0;

        // The chain stops when it has run out or the attached player is no longer in block stun,
        // and the punch loop cooldown restarts at punchLoopCD.
        if ((bossGeneral.PunchLoop <= 0) || !bossGeneral.AttachedPlayer.BlockStun) {
            animator.SetInteger("punchLoopState", 0);
            bossGeneral.punchLoopTimer = bossGeneral.punchLoopCD;
        }
        else if (bossGeneral.PunchLoop == 1) {
            animator.SetInteger("punchLoopState", 3);
            bossGeneral.PunchLoop--;
        } else if (bossGeneral.PunchLoop > (4 + FuryPunch)) {
            bossGeneral.PunchLoop--;
            if (bossGeneral.FirstPunch) {
                animator.SetInteger("punchLoopState", 1);
            } else {
                animator.SetInteger("punchLoopState", 2);
            }
        } else if (bossGeneral.PunchLoop > 1) {
            bossGeneral.PunchLoop--;
            if (bossGeneral.FirstPunch) {
                animator.SetInteger("punchLoopState", 4);
            } else {
                animator.SetInteger("punchLoopState", 5);
            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (animator.GetInteger("punchLoopState") == 0) {
            bossGeneral.IsPunching = false;
            // A chain cut short with punches left gets a 4 second cooldown in place of the
            // punchLoopCD set on entry.
            if (bossGeneral.PunchLoop > 0) {
                bossGeneral.punchLoopTimer = 4f;
            }
            bossGeneral.PunchLoop = 0;
        }
    }
}
