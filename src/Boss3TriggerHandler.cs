/*
 * Resolves a player's hit on the third boss. Nothing happens while the boss reports Invincible. A
 * hit lands only when the two ground triggers touch; it then marks the boss as the player's active
 * enemy, deals damage with fury, weapon and charge bonuses, turns the boss toward the player, and
 * picks a stagger, a knockdown or no reaction before playing matching effects. The death check at
 * the end records which player dealt the killing blow.
 */
using UnityEngine;


public class Boss3TriggerHandler : EnemyTriggerHandler
{
    protected override void playerHit(PlayableChar player)
    {
        // Read from the Boss3StateMachine on the same object, which sets it while punching or
        // uppercutting.
        if (GetComponent<Boss3StateMachine>().Invincible)
            return;

        // Both ground triggers must touch, so hits from a different depth lane do nothing.
        if (player.GroundTrigger.IsTouching(thisEnemyStateMachine.GroundTrigger))
        {
            player.CanCombo = true;

            EnemiesToPlayersLinker enemiesToPlayersLinker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
            enemiesToPlayersLinker.SetEnemyActif(thisEnemyStateMachine, player);
            if (thisEnemyStateMachine.IsActif)
                enemiesToPlayersLinker.ActifSwapWithPosition4(thisEnemyStateMachine);

            // Fury scales the base attack with rounding, then the weapon bonus is added to the
            // life loss only: Attack 10 with modifier 1.5 becomes 15, and with a bonus of 5
            // removes 20 life while only 15 is later added to damagesBuffer.
            int degats = player.Attack;
            if (player.FuryActivated)
                degats = (int)Mathf.Round(degats * player.furyAttackDamageModifier);
            thisEnemyStateMachine.Life -= degats + weaponDamageBonus;
            // Weapon durability drops only on grounded hits that use a weapon bonus.
            if (weaponDamageBonus != 0 && player.JumpPhase == 0)
            {
                player.WeaponLife--;
            }

            player.Combo += 1;

            if (player.damagesTakenDuringCharge > 0)
            {
                // Damage taken while charging comes back tripled as extra damage: 4 taken removes
                // 12 more life.
                thisEnemyStateMachine.Life -= player.damagesTakenDuringCharge * 3;
                Debug.Log((player.damagesTakenDuringCharge * 3) + " degats bonus");
            }

            // The boss faces opposite to the player's facing, and is flipped only when the
            // wrapper's scale sign does not match.
            thisEnemyStateMachine.PositionRight = !player.PositionRight;
            if ((thisEnemyStateMachine.Wrapper.transform.localScale.x < 0) != thisEnemyStateMachine.PositionRight)
            {
                thisEnemyStateMachine.Flip();
            }

            bool fall = false;

            // With a nonzero Constitution, damage builds up in a buffer whose timer restarts on
            // every hit, and the boss is knocked from the air only once the buffer exceeds
            // Constitution. With Constitution 20, hits of 8 give 8, 16 and then 24, so the third
            // hit knocks it down and empties the buffer.
            if (thisEnemyStateMachine.Constitution != 0)
            {
                thisEnemyStateMachine.damagesBuffer += degats;
                thisEnemyStateMachine.resetDamagesBufferTimer(thisEnemyStateMachine.damagesBufferDuration);

                if (thisEnemyStateMachine.damagesBuffer > thisEnemyStateMachine.Constitution)
                {
                    thisEnemyStateMachine.IsFallingFromAir = true;
                    thisEnemyStateMachine.damagesBuffer = 0;
                }
                else
                {
                    thisEnemyStateMachine.IsFallingFromAir = false;
                    thisEnemyStateMachine.IsHit = true;
                }
            }
            else
            {
                // With Constitution 0, a special move is interrupted only by a jumping hit above
                // the ground; outside special moves a knockdown attack fells the boss. A hit that
                // does neither during a special move causes no reaction.
                if (thisEnemyStateMachine.currentState != EnemyStateMachine.Etat.SpecialMove)
                {
                    if (player.IsAttackingKnockDown)
                        fall = true;
                }
                else
                {
                    if (player.JumpPhase != 0 && player.Hauteur > 0)
                        fall = true;
                }

                if (fall == true)
                {
                    thisEnemyStateMachine.IsControllable = false;
                    thisEnemyStateMachine.IsFalling = true;

                }
                else if (thisEnemyStateMachine.currentState != EnemyStateMachine.Etat.SpecialMove)
                {
                    thisEnemyStateMachine.IsControllable = false;
                    thisEnemyStateMachine.IsHit = true;

                    // The stagger pushes the boss away from the player, with a speed of
                    // Time.deltaTime * Lib.Config.speed / 4.
                    if (player.SmallGroundTrigger.transform.position.x > thisEnemyStateMachine.SmallGroundTrigger.transform.position.x)
                    {
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 4, 0);
                    }
                    else
                    {
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 4, 0);
                    }
                }
            }

            // A stagger plays the hurt effect; otherwise a fall or fall from the air plays the
            // knockdown effect. The sound manager is looked up on first use.
            if (impactHit != null && thisEnemyStateMachine.IsHit == true)
            {
                if (soundFXManager == null)
                {
                    soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                }
                InstantiateImpactHit(player);

                soundFXManager.PlayNormalHurt();
            }

            else if (impactFall != null)
            {
                if (thisEnemyStateMachine.IsFalling == true || thisEnemyStateMachine.IsFallingFromAir == true)
                {
                    if (soundFXManager == null)
                    {
                        soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                    }

                    InstantiateImpactFall(player);

                    soundFXManager.PlayKnockDownHurts();
                }
            }
        }

        // Si ennemie mort
        if (thisEnemyStateMachine.Life <= 0)
        {
            if (player == player1)
            {
                thisEnemyStateMachine.p1KilledMe = true;
            }
            else
            {
                thisEnemyStateMachine.p2KilledMe = true;
            }
        }
    }
}
