/*
 * Crate variant of PowerUp. A kick, punch or weapon hit from a player standing on the crate's
 * ground collider records the collider height. It then sets the Animator's 'destruct' bool without
 * playing a sound. The dropped item spawns 0.15 above the crate plus that height.
 */
using UnityEngine;

using PixelCrushers.DialogueSystem.Examples;

public class CaissePowerUp : PowerUp {

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
        {
            if (player1.GroundTrigger.IsTouching(groundTrigger))
            {
                hauteur = thisTrigger.size.y;
                BidonHit(player1);
                return;
            }
        }
        // Player 2's triggers are checked only when the save data says two players.
        if (globalDataManager.currentSaveData.Nb_players == 2)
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

    /// <summary>
    /// The hitting player is not used; every counted hit sets the same bool.
    /// </summary>
    private void BidonHit(PlayableChar _player)
    {
        animator.SetBool("destruct", true);
    }
    protected override void SetNewItemPosition()
    {
        float newYPos = transform.position.y + hauteur + 0.15f;
        // E.g. y 2, hauteur 0.5: newYPos 2.65, z 2.15, so z is always y plus 0.15.
        newItemPosition = new Vector3(transform.position.x, newYPos, newYPos - hauteur);
    }
}
