/*
 * Drops a character off a table. When a character's small body trigger leaves the table top while
 * its wrapper is on layer 10, the wrapper goes back to layer 9. If the character was not mid-jump,
 * it also starts the descent animation.
 */
using UnityEngine;

public class TopTableTrigger : MonoBehaviour
{

    void Start()
    {

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "smallBodyTrigger")
        {
            Character character = GameObject.Find(other.transform.parent.name + "/animator").GetComponent<Character>();
            if (character.Wrapper.layer == 10)
            {
                character.Wrapper.layer = 9;
                // si on sort du haut de la table - on est sur le sol on lance l'animation
                if (character.JumpPhase == 0)
                {
                    // The jump direction is the sign of VitesseX: 1 if positive, -1 if negative, 0
                    // if zero.
                    if (character.VitesseX > 0)
                        character.JumpDirection = 1;
                    else if (character.VitesseX < 0)
                        character.JumpDirection = -1;
                    else
                        character.JumpDirection = 0;
                    character.CharAnimator.Play("jump_desc");
                    character.JumpPhase = 2;
                    character.IsWalking = false;

                }
            }
        }
    }
}
