/*
 * Extends enemy trigger handling for the final boss. Player hits are ignored while the boss is
 * invincible. While the boss is electric, a player's hit collider touching it hurts and knocks
 * down that player before the base handling runs.
 */
using UnityEngine;

/*Script de réception de trigger du final boss, qui hérite du EnemyTriggerHandler
 */



public class FinalBossTriggerHandler : EnemyTriggerHandler
{
    FinalBossStateMachine finalBoss;

    public override void Start()
    {
        base.Start();
        finalBoss = GetComponent<FinalBossStateMachine>();
    }

    override protected void playerHit(PlayableChar player)
    {
        if (finalBoss.Invincible)
        {
            return;
        }
        base.playerHit(player);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (finalBoss.electric && other.tag == "playerHit")
        {
            PlayableChar player = other.GetComponentInParent<PlayableWrapper>().GetComponentInChildren<PlayableChar>();


            // For example, a player who took 10 damage during a charge deals 30 back to the boss.
            // The player is also turned to face the boss and has the buffer cleared.
            player.Life -= finalBoss.Attack; //Prendre pleins de dégat
            if(player.damagesTakenDuringCharge > 0)
            {
                thisEnemyStateMachine.Life -= player.damagesTakenDuringCharge * 3;
                Debug.Log(player.damagesTakenDuringCharge * 3 + " degats bonus");
            }
            player.Combo = 0;

            if (finalBoss.GroundTrigger.transform.position.x > player.GroundTrigger.transform.position.x)
            {
                player.PositionRight = true;
            }
            else
            {
                player.PositionRight = false;
            }

            player.IsFallingFromAir = true;
            player.IsDashKicking = false;
            player.JumpPhase = 0;

            player.resetDamagesBuffer();
        }

        // Runs for every trigger, electric or not, so normal hit handling still follows the shock.
        base.OnTriggerEnter2D(other);
    }
}
