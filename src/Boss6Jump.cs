using UnityEngine;

/// <summary>
/// Drives the boss's jump. Entry records the facing and uses ForceSaut as the upward force, with
/// gravity 15. Each unpaused update holds the facing, sets the horizontal speed, moves the boss
/// vertically, switches to the jump-slash startup once past the peak, and plays the recover
/// animation on landing.
/// </summary>
public class Boss6Jump : StateMachineBehaviour
{
    Boss6StateMachine boss6;
    float force;
    float gravite;
    float forceInitiale;
    bool defaultPositionRight;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss6 = animator.transform.parent.gameObject.GetComponentInChildren<Boss6StateMachine>();
        boss6.IsWalking = false;
        animator.applyRootMotion = true;
        boss6.Wrapper.layer = 9;
        forceInitiale = boss6.ForceSaut;
        force = forceInitiale;
        gravite = 15f;

        defaultPositionRight = boss6.PositionRight;

        // 1 for right, -1 for left.
        boss6.JumpDirection = boss6.PositionRight ? 1 : -1;
    }


    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (boss6.IsPaused)
        {
            return;
        }
        
        // Reapplied every frame so facing changes made elsewhere do not last through the jump.
        boss6.PositionRight = defaultPositionRight;
        if (boss6.IsControllable)
        {
            // When controllable the boss moves at 1.7× speed toward its facing; otherwise it moves
            // at 1.5× speed away from it.
            boss6.VitesseX = Lib.Config.speed * 1.7f;
            boss6.VitesseX *= defaultPositionRight ? 1 : -1;
        } else
        {
            boss6.VitesseX = boss6.PositionRight ? -Lib.Config.speed * 1.5f : Lib.Config.speed * 1.5f;
        }

        if (boss6.JumpPhase != 3 && force < 0 && !boss6.IsKicking)
        {
            boss6.JumpPhase = 2;
            boss6.RemoveForceSprite();
            animator.Play("weapon_jumpSlashStartup");
        }

        float translation = force * Time.deltaTime;
        // Clamps the landing; for example, at Hauteur 0.1 with a translation of -0.2, it moves
        // down only 0.1 and force is left unchanged.
        if (boss6.Hauteur + translation < 0)
        {
            boss6.transform.Translate(new Vector3(0, -boss6.Hauteur, 0));
            boss6.Hauteur = 0;
        }
        else
        {
            boss6.transform.Translate(new Vector3(0, translation, 0));
            boss6.Hauteur += translation;
            force -= gravite * Time.deltaTime;
        }

        if (boss6.Hauteur <= 0 && force < 0)
        {
            boss6.JumpPhase = 3;
            animator.Play("weapon_jump_recover");
        }
    }
}
