/*
 * Barrel variant of PowerUp. A kick, punch or weapon hit counts from player1, or from player2 when
 * two players are active, but only while the hitter stands on the barrel's ground collider. A
 * counted hit records the trigger height and breaks the barrel to one side through the Animator's
 * 'destructLeft' or 'destructRight' bool. The dropped item spawns higher than in the base class,
 * and higher still when cinematicPowerUp is set.
 */
using UnityEngine;

using PixelCrushers.DialogueSystem.Examples;

public class BidonPowerUp : PowerUp {

    public bool cinematicPowerUp;

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (player1 != null)
        {
            if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
            {
                if (player1.GroundTrigger.IsTouching(groundTrigger))
                {
                    hauteur = thisTrigger.size.y;
                    BidonHit(player1);
                    // Returning here means player1's hit wins, and player2 is not checked in the
                    // same trigger event.
                    return;
                }
            }
        }
        if (Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2 && player2 != null)
        {
            if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
            {
                if (player2.GroundTrigger.IsTouching(groundTrigger))
                {
                    hauteur = thisTrigger.size.y;
                    BidonHit(player2);
                }
            }
        }
        
    }
    
    private void BidonHit(PlayableChar _player)
    {
        // The trigger sound plays only while the animator's 'open' bool is false.
        if (animator.GetBool("open") == false)
        {
            soundManager.PlayDelayedSoundEffect(audioFXTrigger, 0f, 1f);
        }

        // E.g. a player at x 3 and a barrel at x 2 set destructLeft; a player at x 1 sets
        // destructRight.
        if (_player.WrapperPosition.x >= this.transform.position.x)
        {
            animator.SetBool("destructLeft", true);
        }
        else
        {
            animator.SetBool("destructRight", true);
        }

    }
    protected override void SetNewItemPosition()
    {
        float newYPos;
        if (!cinematicPowerUp)
        {
            newYPos = transform.position.y + hauteur + 0.2f;
        }
        else
        {
            // E.g. y 2, hauteur 0.5 with cinematicPowerUp: newYPos 2.85, z 2.35.
            newYPos = transform.position.y + hauteur + 0.35f;
        }
        // Z ends at y plus the offset, e.g. y 2, hauteur 0.5: newYPos 2.7, z 2.2.
        newItemPosition = new Vector3(transform.position.x, newYPos, newYPos-hauteur);
    }
    
}
