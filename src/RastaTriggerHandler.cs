using UnityEngine;

/// <summary>
/// Applies a player's hit to a rasta enemy. It deals damage with fury, weapon and charge bonuses,
/// turns the enemy to face the player, and chooses between a fall, a stagger with recoil, or no
/// reaction during the slide special move. It then plays the matching impact effect and sound.
/// Last, it records which player landed the killing blow.
/// </summary>
public class RastaTriggerHandler : EnemyTriggerHandler
{
    protected override void playerHit(PlayableChar player)
    {
        // A hit counts only when both ground triggers touch, meaning the two are on the same depth
        // line; the death check at the end runs either way.
        if (player.GroundTrigger.IsTouching(thisEnemyStateMachine.GroundTrigger))
        {
            player.CanCombo = true;

            EnemiesToPlayersLinker enemiesToPlayersLinker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
            enemiesToPlayersLinker.SetEnemyActif(thisEnemyStateMachine, player);
            if (thisEnemyStateMachine.IsActif)
            {
                enemiesToPlayersLinker.ActifSwapWithPosition4(thisEnemyStateMachine);
            }

            //Déclenchement L'IA et degats

            int attack = player.Attack;
            if (player.FuryActivated)
            {
                // Mathf.Round rounds halves to even: attack 7 with a 1.5 modifier gives 10.5,
                // which becomes 10.
                attack = (int)Mathf.Round(attack * player.furyAttackDamageModifier);
            }
            thisEnemyStateMachine.Life += -(attack + weaponDamageBonus);
            if (weaponDamageBonus != 0 && player.JumpPhase == 0)
            {
                // Weapon durability drops only for weapon hits made from the ground.
                player.WeaponLife--;
            }
            player.Combo++;
            //DEGATS supplémentaire si le joueur à encaissé pendant la charge
            if (player.damagesTakenDuringCharge > 0)
            {
                // Each point of damage taken during the charge adds 3: e.g. 4 points taken gives
                // 12 bonus damage.
                thisEnemyStateMachine.Life += -(player.damagesTakenDuringCharge * 3);
                Debug.Log(player.damagesTakenDuringCharge * 3 + " degats bonus");
            }

            thisEnemyStateMachine.PositionRight = !player.PositionRight;
            // A negative x scale stands for facing right here; the enemy is flipped only when its
            // scale and PositionRight disagree.
            if (thisEnemyStateMachine.Wrapper.transform.localScale.x < 0 != thisEnemyStateMachine.PositionRight)
            {
                thisEnemyStateMachine.Flip();
            }

            bool hitIsFalling = false;
            if (thisEnemyStateMachine.currentState != EnemyStateMachine.Etat.SpecialMove)
            {
                if (player.IsAttackingKnockDown)
                {
                    hitIsFalling = true;
                }
            }
            else
            {
                if (player.JumpPhase != 0 && player.Hauteur > 0)
                {
                    hitIsFalling = true;
                }
            }

            //COMPORTEMENTS EN FONCTION DU HIT (legplus chute ou legplus hit normal)
            if (hitIsFalling)
            {
                thisEnemyStateMachine.IsControllable = false;
                thisEnemyStateMachine.IsFalling = true;
            }
            else
            {
                // A grounded hit during the slide deals damage but sets neither IsHit nor
                // IsControllable, so the slide goes on.
                if (thisEnemyStateMachine.currentState != EnemyStateMachine.Etat.SpecialMove)
                {
                    thisEnemyStateMachine.IsControllable = false;
                    thisEnemyStateMachine.IsHit = true;

                    //RECOIL
                    if (player.SmallGroundTrigger.transform.position.x > thisEnemyStateMachine.SmallGroundTrigger.transform.position.x)
                    {
                        // The enemy recoils away from the player, scaled by frame time and a
                        // quarter of the configured speed.
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(-Time.deltaTime * Lib.Config.speed / 4f, 0);
                    }
                    else
                    {
                        thisEnemyStateMachine.RigidBody.velocity = new Vector2(Time.deltaTime * Lib.Config.speed / 4f, 0);
                    }
                }
            }

            //IMPACT
            if (impactHit != null && thisEnemyStateMachine.IsHit)
            {
                if (soundFXManager == null)
                {
                    // The sound manager is fetched on first use and reused after that.
                    soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                }
                InstantiateImpactHit(player);
                soundFXManager.PlayNormalHurt(0);
            }
            else if (impactFall != null)
            {
                if (thisEnemyStateMachine.IsFalling || thisEnemyStateMachine.IsFallingFromAir)
                {
                    if (soundFXManager == null)
                    {
                        soundFXManager = GetComponentInChildren<AbstractAudio>().soundFxManager;
                    }
                    InstantiateImpactFall(player);
                    soundFXManager.PlayKnockDownHurts(0);
                }
            }
        }
        if (thisEnemyStateMachine.Life <= 0)
        {
            // Any player other than player1 is credited as player 2.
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
