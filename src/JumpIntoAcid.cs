using UnityEngine;

// Ce script calcul la position d'un personnage pendant son saut quand il a décider de sauter dans l'acide...
public class JumpIntoAcid : StateMachineBehaviour
{
    // gestion du joueur dont on doit déplacer le sprite
    private Character character;

    // force actuelle du saut (haut, bas)
    private float force;

    // gravité
    private float gravite;

    // Force initiale vers le haut
    private float forceInitiale;

    // A l'état d'entrée du calcul de saut
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Identification du joueur courant
        character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();

        character.IsWalking = false;

        animator.applyRootMotion = true;

        // set le layer de projectile
        character.Wrapper.layer = 9;

        // jump is a projectil
        character.JumpInWaterOrAcid = true;

        // Starts with no upward speed, so the fighter only falls.
        forceInitiale = 0f;
        force = forceInitiale;
        gravite = 25;

        // Phase 2 is the descending phase of a jump.
        character.JumpPhase = 2;

        // Si le character venait de toucher le sol, on change de sprite ici
        if (character.IsControllable)
        {
            character.ForceJumpDescSprite();
        }
        else if (character.IsFalling || character.IsFallingFromAir)
        {
            character.ForceAirFallSprite();
        }

        character.IsKicking = false;
        character.IsPunching = false;

        character.IsControllable = false;
        // Physics is switched off here and is never turned back on in this state.
        character.RigidBody.simulated = false;

        if (character.IsPlayer())
        {
            PlayableChar plchar = character.GetComponent<PlayableChar>();
            if (plchar.globalDataManager.keyRightIsPressed(plchar.playerActionSet))
            {
                character.JumpDirection = 1;
            }
            else if (plchar.globalDataManager.keyLeftIsPressed(plchar.playerActionSet))
            {
                character.JumpDirection = -1;
            }
            else
            {
                character.JumpDirection = 0;
            }
        }
        else
        {
            character.JumpDirection = 0;
        }
    }

    // Update is called once per frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (character.IsPaused)
        {
            return;
        }

        if (character.IsPlayer())
        {
            PlayableChar playr = (PlayableChar)character;
            if (playr.PositionRight)
            {
                // Sideways speed is set to 100 times Lib.Config.speed in the facing direction;
                // enemies get no sideways speed from this state.
                playr.VitesseX = Lib.Config.speed * 100;
            }
            else
            {
                playr.VitesseX = -Lib.Config.speed * 100;
            }
        }

        // Calcul de la force en fonction du temps
        if (character.Hauteur <= 0)
        {
            character.RigidBody.velocity = Vector2.zero;
            character.Hauteur = 0;

            character.WrapperPosition = new Vector3(
                character.WrapperPosition.x,
                character.WrapperPosition.y + animator.transform.localPosition.y,
                character.WrapperPosition.z);

            animator.transform.localPosition = Vector3.zero;

            character.RemoveForceSprite();

            character.CharAnimator.Play("idle");

            character.KickTrigger.enabled = false;

            if (character.IsPlayer())
            {
                character.GroundTrigger.size = ((PlayableChar)character).defaultGroundTriggerSize;

                // on cache le player
                character.CharRenderer.enabled = false;

                character.Pause();
            }
        }
        else
        {
            // Calcul du déplacement Y
            float translateY = force * Time.deltaTime;

            // On descend pas en dessous de 0f en Y
            if (character.Hauteur + translateY < 0)
            {
                character.transform.Translate(0, -character.Hauteur, 0);
                character.Hauteur = 0;
            }
            else
            {
                // On l'applique
                character.transform.Translate(0, translateY, 0);
                character.Hauteur += translateY;

                // deccelere la chute
                force -= gravite * Time.deltaTime;
            }
        }


        Debug.Log("hauteur: " + character.Hauteur);
        Debug.Log("VitesseX: " + character.VitesseX);
        Debug.Log("-------------");
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // il est physiquement impossible de sortir de ce state sans mourir...
        character.JumpInWaterOrAcid = false;
    }
}
