using UnityEngine;

//Script gerant la phase finale du jump. le final boss a touché le joueur et va revenir vite cote du joueur (pas d'attente de l'anim jump recover)


public class FinalBossJumpFastRecover : StateMachineBehaviour
{
    /// <summary>
    /// Fast recover after a landing: it only clears the jump state, and the chain goes on.
    /// </summary>
    FinalBossStateMachine finalBoss;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        finalBoss = animator.transform.parent.gameObject.GetComponentInChildren<FinalBossStateMachine>();
	}	

    /// <summary>
    /// Phase 0 ends the special move; the velocities are cleared so that no drift carries over.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss.JumpPhase = 0;
        finalBoss.VitesseY = 0;
        finalBoss.VitesseX = 0;
    }

}
