using UnityEngine;

//Script gerant la phase finale du jump. le final boss a touché le joueur et va attendre que l'animation joue (lent) avant de revenir à sa pos première


public class FinalBossJumpRecover : StateMachineBehaviour
{
    /// <summary>
    /// The slow recover closes the whole jump chain.
    /// </summary>
    FinalBossStateMachine finalBoss;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.transform.parent.gameObject.GetComponentInChildren<FinalBossStateMachine>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Resets the chain counter so the next multi-jump starts again from the first jump.
        animator.SetInteger("jumpLoop", 0);
        finalBoss.JumpPhase = 0;
        finalBoss.VitesseY = 0;
        finalBoss.VitesseX = 0;

        // Called here and not in the fast recover, so the next action is picked only once the
        // chain is over.
        finalBoss.DefineWhatToDoNext();
    }
}
