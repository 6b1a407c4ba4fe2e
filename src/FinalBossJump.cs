using UnityEngine;

//Script permettant de gérer la 1ere phase de correction du Final Boss en sortie de saut

public class FinalBossJump : StateMachineBehaviour
{
    /// <summary>
    /// Jump state of the boss: moves it toward the attached player on both axes and hands over to
    /// the kick once the rise stops.
    /// </summary>
    FinalBossStateMachine finalBoss;
    float force;                //Force reelle du saut (Cf. Update)
    float gravite;              //Gravite du final boss
    float forceInitiale;        //Force du saut

    /// <summary>
    /// Runs at the start of every jump of a chain, so the force and direction are set again each
    /// time.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        finalBoss = animator.transform.parent.gameObject.GetComponentInChildren<FinalBossStateMachine>();

        finalBoss.IsWalking = false;

        animator.applyRootMotion = true;

        finalBoss.Wrapper.layer = 9;

        // With force 8 and gravity 25 the rise lasts 8/25 = 0.32 s and peaks near 8*8/(2*25) =
        // 1.28 units.
        forceInitiale = 8f;
        force = forceInitiale;
        gravite = 25;


        // With no attached player the boss jumps to the left.
        finalBoss.JumpDirection = finalBoss.AttachedPlayer == null || finalBoss.AttachedPlayer.WrapperPosition.x < finalBoss.WrapperPosition.x ? -1 : 1;
        finalBoss.PositionRight = finalBoss.JumpDirection == 1; //Il faut l'orienter dans la bonne direction


        // A negative x scale means the sprite faces right, so it is flipped only when that
        // disagrees with PositionRight.
        if (finalBoss.Wrapper.transform.localScale.x < 0 != finalBoss.PositionRight)
        {
            finalBoss.Flip();
        }

        // Counts the jumps in the chain; JumpKick plays the slow recover from the third landing
        // on, and JumpRecover resets the count.
        animator.SetInteger("jumpLoop", animator.GetInteger("jumpLoop") + 1);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (finalBoss.IsPaused)
        {
            return;
        }

        float xSpeed = 0;
        float ySpeed = 0;

        // Any JumpDirection other than -1 or 1 leaves the boss with no horizontal speed.
        if (finalBoss.JumpDirection == -1)
        {
            xSpeed = -1f * Lib.Config.speed * 1.7f;
            finalBoss.PositionRight = false;
        }
        else if (finalBoss.JumpDirection == 1)
        {
            xSpeed = 1f * Lib.Config.speed * 1.7f;
            finalBoss.PositionRight = true;
        }
        xSpeed *= animator.GetFloat("longueurSautMultiplier");
        // During a kick the horizontal speed is tripled.
        if (finalBoss.IsKicking)
        {
            xSpeed *= 3;
        }
        finalBoss.VitesseX = xSpeed;


        //Il s'oriente vers le joueur sur l'axe vertical
        if (finalBoss.AttachedPlayer != null && finalBoss.AttachedPlayer.WrapperPosition.y < finalBoss.WrapperPosition.y)
        {
            ySpeed = -Lib.Config.speed * 0.7f;
        }
        else if (finalBoss.AttachedPlayer != null && finalBoss.AttachedPlayer.WrapperPosition.y > finalBoss.WrapperPosition.y)
        {
            ySpeed = Lib.Config.speed * 0.7f;
        }
        finalBoss.VitesseY = ySpeed;



        //Il continue a sauter jusqu'a ce que le boss rentre en collision avec le joueur.
        if (finalBoss.JumpPhase != 3 && force < 0) //L'animation corection boss force a 0 toutes les mutltipliers (il va a la même vitesse durant l'animation)
        {
            finalBoss.JumpPhase = 2;
            finalBoss.CharAnimator.Play("jumpKick");

            // The kick state starts from this downward force, so the fall continues smoothly from
            // the jump.
            finalBoss.ForceSaut = force; //Elle sera utilisée dans le prochain état du kick
        }

        float newHeight = force * Time.deltaTime;
        // Clamps the step so the boss lands exactly at height 0 and never goes below the ground.
        if (finalBoss.Hauteur + newHeight < 0)
        {
            finalBoss.transform.Translate(new Vector3(0, -finalBoss.Hauteur, 0));
            finalBoss.Hauteur = 0;
        }
        else
        {
            finalBoss.transform.Translate(new Vector3(0, newHeight, 0));
            finalBoss.Hauteur += newHeight;
            force -= gravite * Time.deltaTime;
        }
    }
}
