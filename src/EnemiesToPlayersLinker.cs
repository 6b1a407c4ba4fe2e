/*
 * Sorts every enemy into per-player roles so that each of one or two players faces a small group
 * of active attackers while the rest wait inactive in focus lists. New enemies enter through
 * AddEnemy, which sends them to the independent list or to a player's attack or focus list by
 * distance and list sizes. RemoveEnemy takes them out and then refills that player's attackers
 * from the focus lists, or rebalances the two focus lists. Each frame Update refills short attack
 * lists, forces attackers active, refreshes a lone attacker's side and hands a dead player's
 * enemies to the survivor or to the unassigned list. Distances come from MinVectorBetweenTwoRect
 * applied to small fixed boxes around each character, and the pause methods share the static
 * GamePaused flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists are built in the constructor and the players and player count are resolved in Awake;
/// nearly every method reads all three.
/// </summary>
public class EnemiesToPlayersLinker : MonoBehaviour
{

    /// <summary>
    /// Both player references are overwritten in Awake by scene lookups. player2 is only looked up
    /// in two-player mode, and PlayerGameover can move player2 into the player1 slot and set
    /// player2 to null.
    /// </summary>
    public PlayableChar player1;
    public PlayableChar player2;
    /// <summary>
    /// Taken from the main camera in Awake; PlayerGameover rewrites its player references and
    /// player counts when one player leaves.
    /// </summary>
    private CameraMoves cameraMoves;

    /// <summary>
    /// Static, so it is shared by every instance and outlives scene changes. PauseAll sets it and
    /// EndPauseAll clears it, and both PauseAll and PauseAllExceptPlayer do nothing while it is
    /// true.
    /// </summary>
    public static bool GamePaused = false;

    /// <summary>
    /// Attack lists hold the enemies flagged active against a player, and focus lists hold the
    /// inactive ones waiting their turn. The filling code aims at two attackers per player: new
    /// enemies join an attack list only while it holds fewer than two, refills send anything above
    /// two back to focus, and Update rebuilds an attack list as soon as it drops below two while
    /// focus enemies wait.
    /// </summary>
    private List<EnemyStateMachine> enemiesAttackP1;
    private List<EnemyStateMachine> enemiesFocusP1;
    private List<EnemyStateMachine> enemiesAttackP2;
    private List<EnemyStateMachine> enemiesFocusP2;
    private List<EnemyStateMachine> enemiesIndependant;       // on place nulle part, c'est un cas assez spécifique
    /// <summary>
    /// Filled by Update, with AttachedPlayer cleared, when the only player dies in single-player
    /// mode. RebalanceInactiveEnemies hands all of them back to player1's focus list.
    /// </summary>
    private List<EnemyStateMachine> enemiesUnassigned;


    /// <summary>
    /// Number of players in play, read from the save data in Awake. Most branches test it for 2,
    /// and PlayerGameover drops it to 1.
    /// </summary>
    [HideInInspector]
    public int nbJoueursActifs;

    /// <summary>
    /// Every list starts empty here, so counts and removals work before any enemy has been added.
    /// </summary>
    public EnemiesToPlayersLinker()
    {
        enemiesAttackP1 = new List<EnemyStateMachine>();
        enemiesFocusP1 = new List<EnemyStateMachine>();
        enemiesAttackP2 = new List<EnemyStateMachine>();
        enemiesFocusP2 = new List<EnemyStateMachine>();
        enemiesIndependant = new List<EnemyStateMachine>();
        enemiesUnassigned = new List<EnemyStateMachine>();
    }

    public void Awake()
    {
        // Camera.main is the camera tagged MainCamera; its CameraMoves component is edited later
        // in PlayerGameover.
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        

        // on récupère des infos depuis le save data :
        nbJoueursActifs = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>().currentSaveData.Nb_players;
        // The slash in the name makes Find return the child called animator under player1_wrapper,
        // and that child must carry the PlayableChar component.
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        // In single-player mode player2 keeps whatever the inspector gave it, and most code that
        // reads player2 checks nbJoueursActifs first.
        if (nbJoueursActifs == 2)
        {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
    }

    public void Start()
    {

    }

    /// <summary>
    /// Promotes an inactive enemy from either focus list to the given player's attack list. It then
    /// sends the furthest attacker back to focus once that list holds two or more, and finally
    /// recomputes attack sides. Example: attack list [A at 3.0] and B promoted at 1.5 gives [A, B];
    /// A is furthest and returns to focus, leaving B alone. If B were the furthest, B itself would
    /// go straight back.
    /// </summary>
    public void SetEnemyActif(EnemyStateMachine enemy, PlayableChar player)
    {
        // Enemies that are already active stay where they are, so repeated calls do not move them.
        if (enemy.IsActif)
            return;

        // P2's focus list is only searched when removing from P1's did not report exactly one
        // match. An enemy found in neither focus list is not promoted, but sides are still
        // recomputed below.
        if (enemiesFocusP1.RemoveAll(x => x == enemy) == 1 || enemiesFocusP2.RemoveAll(x => x == enemy) == 1)
        {
            enemy.AttachedPlayer = player;
            enemy.IsActif = true;
            // Players are matched here by wrapper name, while ReassignAttackFrontAndBack matches
            // them by reference.
            if (player.Wrapper.name == player1.Wrapper.name)
            {
                enemiesAttackP1.Add(enemy);
                EnemyListElements checkListAttackP1 = GetEnemyListElements(enemiesAttackP1, player);

                if (enemiesAttackP1.Count >= 2)
                {
                    EnemyStateMachine enemyToPutInactive = checkListAttackP1.furtherEnemy;
                    enemyToPutInactive.IsActif = false;
                    enemiesAttackP1.RemoveAll(x => x == enemyToPutInactive);
                    enemiesFocusP1.Add(enemyToPutInactive);
                }
            }
            else if (nbJoueursActifs == 2)
            {
                // Reached for any player other than player1, and only in two-player mode.
                enemiesAttackP2.Add(enemy);
                EnemyListElements checkListAttackP2 = GetEnemyListElements(enemiesAttackP2, player);

                if (enemiesAttackP2.Count >= 2)
                {
                    EnemyStateMachine enemyToPutInactive = checkListAttackP2.furtherEnemy;
                    enemyToPutInactive.IsActif = false;
                    enemiesAttackP2.RemoveAll(x => x == enemyToPutInactive);
                    enemiesFocusP2.Add(enemyToPutInactive);
                }
            }
        }
        // Runs even when nothing was promoted, so it also refreshes the sides of the current
        // attackers.
        ReassignAttackFrontAndBack(player);
    }

    /// <summary>
    /// Decides which side each attacker strikes from and spreads the waiting focus enemies over
    /// both sides. The nearest attacker keeps the side it stands on and the other takes the
    /// opposite side. When IsControllable is false for the nearest, the roles swap, so the further
    /// one picks its side.
    /// </summary>
    public void ReassignAttackFrontAndBack(PlayableChar player)
    {
        // Chosen by reference: anything that is not player1, including null, gets the P2 lists.
        List<EnemyStateMachine> enemiesAttack = player == player1 ? enemiesAttackP1 : enemiesAttackP2;

        // An empty attack list also skips the focus balancing below, so focus enemies keep their
        // flags.
        if (enemiesAttack.Count == 0)
            return;

        EnemyListElements checkListAttack = GetEnemyListElements(enemiesAttack, player);


        // A lone attacker is handled on its own and also returns before focus balancing, so focus
        // lists are only balanced when at least two enemies attack. IsAttackingLeft ends true when
        // the enemy stands left of its attached player: enemy x 2 and player x 5 gives true.
        if (enemiesAttack.Count == 1)
        {
            EnemyStateMachine enemy = enemiesAttack[0];
            if (enemy.WrapperPosition.x < enemy.AttachedPlayer.WrapperPosition.x)
                enemy.IsAttackingLeft = true;
            else
                enemy.IsAttackingLeft = false;
            return;
        }

        // With more than two attackers, only the nearest and the furthest receive a side; any
        // others keep their previous flag.
        EnemyStateMachine attackingEnemy = checkListAttack.nearestEnemy;
        EnemyStateMachine otherEnemy = checkListAttack.furtherEnemy;

        if (!attackingEnemy.IsControllable)
        {
            attackingEnemy = checkListAttack.furtherEnemy;
            otherEnemy = checkListAttack.nearestEnemy;
        }

        // Example: attacker at x 1 and player at x 4 puts the attacker on the left and the other
        // enemy on the right.
        if (attackingEnemy.WrapperPosition.x < attackingEnemy.AttachedPlayer.WrapperPosition.x)
        {
            attackingEnemy.IsAttackingLeft = true;
            otherEnemy.IsAttackingLeft = false;
        }
        else
        {
            attackingEnemy.IsAttackingLeft = false;
            otherEnemy.IsAttackingLeft = true;
        }



        // Focus enemies are split by their current flag, and the loops then move enemies from the
        // larger side until the two sides differ by at most one. Example: 4 left and 1 right
        // differ by 3; one move gives 3 and 2, and the loop stops.
        List<EnemyStateMachine> enemiesFocus = player == player1 ? enemiesFocusP1 : enemiesFocusP2;
        List<EnemyStateMachine> leftAttackEnemies = new List<EnemyStateMachine>();
        List<EnemyStateMachine> rightAttackEnemies = new List<EnemyStateMachine>();

        foreach (var enemy in enemiesFocus)
        {
            if (enemy.IsAttackingLeft)
            {
                leftAttackEnemies.Add(enemy);
            }
            else
            {
                rightAttackEnemies.Add(enemy);
            }
        }

        while (leftAttackEnemies.Count - rightAttackEnemies.Count >= 2)
        {
            // Index 0 is the earliest entry of the side list, which follows the focus list's
            // order.
            EnemyStateMachine enemyToMove = leftAttackEnemies[0];
            leftAttackEnemies.RemoveAt(0);
            enemyToMove.IsAttackingLeft = false;
            rightAttackEnemies.Add(enemyToMove);
        }

        // At most one of the two loops can move anything, because after the first one the
        // difference is below two.
        while (rightAttackEnemies.Count - leftAttackEnemies.Count >= 2)
        {
            EnemyStateMachine enemyToMove = rightAttackEnemies[0];
            rightAttackEnemies.RemoveAt(0);
            enemyToMove.IsAttackingLeft = true;
            leftAttackEnemies.Add(enemyToMove);
        }
    }

    /// <summary>
    /// La fonction prend l'ennemi en paramètre, test s'il est actif, si oui alors elle remplace l'ennemi qui a le type ennemi 4 sur la position passive pour le joueur en question
    /// </summary>
    /// <param name="enemy"></param>
    public void ActifSwapWithPosition4(EnemyStateMachine enemy)
    {
        // Only an enemy that is currently active can be swapped out.
        if (!enemy.IsActif)
            return;

        // Integer Random.Range excludes its upper bound, so the result is 0 or 1.
        if (Random.Range(0, 2) == 0) // on laisse 50% de chance que l'ennemi sorte
            return;

        // Enemies without a player, such as those in the unassigned list, stop here before the
        // name comparison reads their player.
        if (enemy.AttachedPlayer == null)
            return;

        // The side is picked by wrapper name; any player other than player1 falls to the P2 lists.
        if (enemy.AttachedPlayer.Wrapper.name == player1.Wrapper.name)
        {
            // The delegate changes the real focus list, so the loop walks a copy that stays fixed
            // while it runs.
            new List<EnemyStateMachine>(enemiesFocusP1).ForEach(delegate (EnemyStateMachine enemyFocusP1)
            {
                // The first swap makes the enemy inactive, so this test fails for every later
                // candidate and at most one position-4 focus enemy is promoted per call.
                if (enemyFocusP1.TypePosPassif == 4 && enemy.IsActif)
                {
                    // The outgoing attacker and the incoming focus enemy trade lists and active
                    // flags. Removal is by wrapper name, so every entry sharing that name is
                    // removed.
                    enemy.IsActif = false;
                    enemiesAttackP1.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name);
                    enemiesFocusP1.Add(enemy);

                    enemyFocusP1.IsActif = true;
                    enemiesFocusP1.RemoveAll(x => x.Wrapper.name == enemyFocusP1.Wrapper.name);
                    enemiesAttackP1.Add(enemyFocusP1);
                }
            }
            );
        }
        else
        {
            new List<EnemyStateMachine>(enemiesFocusP2).ForEach(delegate (EnemyStateMachine enemyFocusP2)
            {
                if (enemyFocusP2.TypePosPassif == 4 && enemy.IsActif)
                {
                    enemy.IsActif = false;
                    enemiesAttackP2.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name);
                    enemiesFocusP2.Add(enemy);

                    enemyFocusP2.IsActif = true;
                    enemiesFocusP2.RemoveAll(x => x.Wrapper.name == enemyFocusP2.Wrapper.name);
                    enemiesAttackP2.Add(enemyFocusP2);
                }
            }
            );
        }
        // Sides are recomputed whether or not a swap happened.
        ReassignAttackFrontAndBack(enemy.AttachedPlayer);
    }

    /// <summary>
    /// Retourne le nombre d'ennemi (encore en vie) dans le niveau
    /// </summary>
    /// <returns></returns>
    public int RemainingEnemies()
    {
        // Counts list entries, so an enemy listed twice, or a destroyed one not yet purged by
        // ClearKilledEnnemies, is counted too.
        return enemiesAttackP1.Count + enemiesAttackP2.Count + enemiesFocusP1.Count + enemiesFocusP2.Count + enemiesIndependant.Count + enemiesUnassigned.Count;
    }

    /// <summary>
    /// Retourne le nombre d'ennemis actifs (hors focus) dans le niveau
    /// </summary>
    /// <returns></returns>
    public int RemainingActivesEnemies()
    {
        // Same count without the two focus lists; independent and unassigned enemies are still
        // included.
        return enemiesAttackP1.Count + enemiesAttackP2.Count + enemiesIndependant.Count + enemiesUnassigned.Count;
    }

    /// <summary>
    /// Retourne le nombre d'ennemi supprimé (0 ou 1)
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public int RemoveEnemy(EnemyStateMachine enemy)
    {
        // Stays 0 when the wrapper name matches none of the lists checked below; the unassigned
        // list is not among them.
        int nbRemove = 0;
        if (enemy == null) // en cas d'erreur on sort
        {
            // -1 marks a null argument, distinct from 0 for not found.
            return -1;
        }

        // pour éviter des erreurs lorsqu'on clear à la fin du niveau : on met tout dans un try catch
        try
        {
            // Lists are tried in order, and the chain stops at the first RemoveAll that reports
            // exactly one match. Leaving an attack list triggers a refill of that player's
            // attackers from the focus lists; leaving a focus list rebalances the two focus lists.
            if (enemiesAttackP1.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name) == 1)
            {
                AddNewActifToPlayer1();
                nbRemove = 1;
            }
            else if (enemiesAttackP2.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name) == 1)
            {
                AddNewActifToPlayer2();
                nbRemove = 1;
            }
            else if (enemiesFocusP1.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name) == 1)
            {
                RebalanceInactiveEnemies();
                nbRemove = 1;
            }
            else if (enemiesFocusP2.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name) == 1)
            {
                RebalanceInactiveEnemies();
                nbRemove = 1;
            }
            else if (enemiesIndependant.RemoveAll(x => x.Wrapper.name == enemy.Wrapper.name) == 1)
            {
                nbRemove = 1;
            }
            return nbRemove;
        }
        catch (System.NullReferenceException)
        {
            // A null entry, or one whose Wrapper is null, makes the name lookups throw. The
            // handler then purges null and destroyed entries and returns -1, whether or not the
            // enemy itself was removed.
            ClearKilledEnnemies();
            return -1;
        }
    }

    /// <summary>
    /// Clear les ennemis tombés de la map + ceux enlevé via RemoveEnemy
    /// </summary>
    public void ClearKilledEnnemies()
    {
        // Unity overloads == so that a destroyed component compares equal to null. These passes
        // therefore drop both real nulls and destroyed enemies.
        enemiesAttackP1.RemoveAll(item => item == null);
        enemiesAttackP2.RemoveAll(item => item == null);
        enemiesFocusP1.RemoveAll(item => item == null);
        enemiesFocusP2.RemoveAll(item => item == null);
        enemiesFocusP2.RemoveAll(item => item == null);
        enemiesIndependant.RemoveAll(item => item == null);
        enemiesUnassigned.RemoveAll(item => item == null);
    }

    /// <summary>
    /// Lance le clear des ennemis tués après un délai
    /// </summary>
    /// <param name="delay"></param>
    public void PlanToClearKilledEnnemies(float delay)
    {
        // WaitForSeconds follows scaled time, and the coroutine stops if this object is
        // deactivated or destroyed before the delay ends.
        StartCoroutine(ClearKilledEnnemiesWithDelay(delay));
    }

    private IEnumerator ClearKilledEnnemiesWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ClearKilledEnnemies();
    }

    /// <summary>
    /// Refills player1's attack list by promoting the nearest focus enemy from either focus list,
    /// measured to player1. Nearest and furthest picks are taken before any list changes, so the
    /// balancing step moves the enemy that was furthest before the promotion. Ties between the two
    /// nearest distances favour the P1 focus list.
    /// </summary>
    private void AddNewActifToPlayer1()
    {
        EnemyListElements checkListFocusP1 = GetEnemyListElements(enemiesFocusP1, player1);
        EnemyListElements checkListFocusP2 = GetEnemyListElements(enemiesFocusP2, player1);

        // When both focus lists are empty nothing is promoted, but sides are still recomputed at
        // the end.
        if (checkListFocusP1.nearestEnemy == null) // pas d'ennemi dans la focus liste 1, on prend ceux en focus liste 2
        {
            if (checkListFocusP2.nearestEnemy != null)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP2.nearestEnemy;

                enemiesFocusP2.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
                enemiesAttackP1.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player1;
                newAttackEnemy.IsActif = true;
            }
        }
        else if (checkListFocusP2.nearestEnemy == null) // pas d'ennemi dans la focus liste 2, on prend ceux de la focus liste 1
        {
            EnemyStateMachine newAttackEnemy = checkListFocusP1.nearestEnemy;
            enemiesFocusP1.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
            enemiesAttackP1.Add(newAttackEnemy);
            newAttackEnemy.AttachedPlayer = player1;
            newAttackEnemy.IsActif = true;
        }
        else // il y a des ennemis dans les deux liste
        {
            // The two comparisons are exact complements on the same stored values, so only one of
            // these blocks runs.
            if (checkListFocusP1.nearestEnemyDistance <= checkListFocusP2.nearestEnemyDistance)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP1.nearestEnemy;
                enemiesFocusP1.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
                enemiesAttackP1.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player1;
                newAttackEnemy.IsActif = true;

                // équilibration des listes focus :
                if (enemiesFocusP1.Count < enemiesFocusP2.Count - 1 && checkListFocusP2.furtherEnemy != null)
                {
                    enemiesFocusP2.RemoveAll(x => x.Wrapper.name == checkListFocusP2.furtherEnemy.Wrapper.name);
                    enemiesFocusP1.Add(checkListFocusP2.furtherEnemy);
                    checkListFocusP2.furtherEnemy.AttachedPlayer = player1;
                }
            }
            if (checkListFocusP1.nearestEnemyDistance > checkListFocusP2.nearestEnemyDistance)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP2.nearestEnemy;
                enemiesFocusP2.RemoveAll(x => x.name == newAttackEnemy.name);
                enemiesAttackP1.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player1;
                newAttackEnemy.IsActif = true;

                // équilibration des listes focus :
                if (enemiesFocusP2.Count < enemiesFocusP1.Count - 1 && checkListFocusP1.furtherEnemy != null)
                {
                    enemiesFocusP1.RemoveAll(x => x.Wrapper.name == checkListFocusP1.furtherEnemy.Wrapper.name);
                    enemiesFocusP2.Add(checkListFocusP1.furtherEnemy);
                    checkListFocusP1.furtherEnemy.AttachedPlayer = player2;
                }
            }
        }
        // A new attacker can push the list to three when it already held two, and only the
        // furthest of them goes back to focus.
        if (enemiesAttackP1.Count > 2) // si on a plus que 2 ennemis en attaque on vire le plus éloigné
        {
            EnemyListElements checkListAttackP1AfterTake = GetEnemyListElements(enemiesAttackP1, player1);
            enemiesAttackP1.RemoveAll(x => x.Wrapper.name == checkListAttackP1AfterTake.furtherEnemy.Wrapper.name);
            enemiesFocusP1.Add(checkListAttackP1AfterTake.furtherEnemy);
        }
        ReassignAttackFrontAndBack(player1);
    }

    /// <summary>
    /// Mirror of AddNewActifToPlayer1 for player2, with distances measured to player2; in
    /// single-player mode it does nothing.
    /// </summary>
    private void AddNewActifToPlayer2()
    {
        if (nbJoueursActifs == 1)
            return;
        EnemyListElements checkListFocusP1 = GetEnemyListElements(enemiesFocusP1, player2);
        EnemyListElements checkListFocusP2 = GetEnemyListElements(enemiesFocusP2, player2);

        if (checkListFocusP1.nearestEnemy == null) // pas d'ennemi dans la focus liste 1, on prend ceux en focus liste 2
        {
            if (checkListFocusP2.nearestEnemy != null)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP2.nearestEnemy;

                enemiesFocusP2.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
                enemiesAttackP2.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player2;
                newAttackEnemy.IsActif = true;
            }
        }
        else if (checkListFocusP2.nearestEnemy == null) // pas d'ennemi dans la focus liste 2, on prend ceux de la focus liste 1
        {
            EnemyStateMachine newAttackEnemy = checkListFocusP1.nearestEnemy;
            enemiesFocusP1.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
            enemiesAttackP2.Add(newAttackEnemy);
            newAttackEnemy.AttachedPlayer = player2;
            newAttackEnemy.IsActif = true;
        }
        else // il y a des ennemis dans les deux liste
        {
            if (checkListFocusP1.nearestEnemyDistance <= checkListFocusP2.nearestEnemyDistance)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP1.nearestEnemy;
                enemiesFocusP1.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
                enemiesAttackP2.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player2;
                newAttackEnemy.IsActif = true;

                // équilibration des listes focus :
                if (enemiesFocusP1.Count < enemiesFocusP2.Count - 1 && checkListFocusP2.furtherEnemy != null)
                {
                    enemiesFocusP2.RemoveAll(x => x.Wrapper.name == checkListFocusP2.furtherEnemy.Wrapper.name);
                    enemiesFocusP1.Add(checkListFocusP2.furtherEnemy);
                    checkListFocusP2.furtherEnemy.AttachedPlayer = player1;
                }
            }
            if (checkListFocusP1.nearestEnemyDistance > checkListFocusP2.nearestEnemyDistance)
            {
                EnemyStateMachine newAttackEnemy = checkListFocusP2.nearestEnemy;
                enemiesFocusP2.RemoveAll(x => x.Wrapper.name == newAttackEnemy.Wrapper.name);
                enemiesAttackP2.Add(newAttackEnemy);
                newAttackEnemy.AttachedPlayer = player2;
                newAttackEnemy.IsActif = true;

                // équilibration des listes focus :
                if (enemiesFocusP2.Count < enemiesFocusP1.Count - 1 && checkListFocusP1.furtherEnemy != null)
                {
                    enemiesFocusP1.RemoveAll(x => x.Wrapper.name == checkListFocusP1.furtherEnemy.Wrapper.name);
                    enemiesFocusP2.Add(checkListFocusP1.furtherEnemy);
                    checkListFocusP1.furtherEnemy.AttachedPlayer = player2;
                }
            }
        }
        if (enemiesAttackP2.Count > 2) // si on a plus que 2 ennemis en attaque on vire le plus éloigné
        {
            EnemyListElements checkListAttackP2AfterTake = GetEnemyListElements(enemiesAttackP2, player2);
            enemiesAttackP2.RemoveAll(x => x.Wrapper.name == checkListAttackP2AfterTake.furtherEnemy.Wrapper.name);
            enemiesFocusP2.Add(checkListAttackP2AfterTake.furtherEnemy);
        }
        ReassignAttackFrontAndBack(player2);
    }

    /// <summary>
    /// Rebuilds player1's attackers from scratch: every current attacker is sent back to focus,
    /// then the two focus enemies nearest to player1 are promoted. Update calls it on every frame
    /// where player1 has fewer than two attackers and some focus enemies, so the attackers follow
    /// whoever is nearest at that moment.
    /// </summary>
    public void ReassignAttackingPlayer1()
    {
        // dans un premier temps on déplace les ennemis en attaque dans les focus
        foreach (EnemyStateMachine enemy in enemiesAttackP1)
        {
            enemiesFocusP1.Add(enemy);
            enemy.IsActif = false;
        }
        enemiesAttackP1.Clear();

        // ensuite on trouve deux options :
        EnemyStateMachine enemy1 = null;
        // Large starting value; the first enemy's real distance replaces it before any comparison.
        float distanceMin1 = 1000000000f;

        EnemyStateMachine enemy2 = null;
        float distanceMin2 = 1000000000f;

        foreach (EnemyStateMachine enemy in enemiesFocusP1)
        {
            // One pass keeps the best two, and a new best pushes the old best into second place.
            // Trace with distances 5, 3, 4: 5 becomes best; 3 beats it, so 5 drops to second and 3
            // is best; 4 does not beat 3 but beats 5, so the result is 3 and 4.
            if (enemy1 == null)
            {
                enemy1 = enemy;
                distanceMin1 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player1)).magnitude;
            }
            else
            {
                float currentDistance = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player1)).magnitude;
                if (currentDistance < distanceMin1)
                {
                    enemy2 = enemy1;
                    distanceMin2 = distanceMin1;

                    enemy1 = enemy;
                    distanceMin1 = currentDistance;
                }
                else if (enemy2 == null)
                {
                    // Also reached when a distance ties the best, since the test above is strict.
                    enemy2 = enemy;
                    distanceMin2 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player1)).magnitude;
                }
                else if (currentDistance < distanceMin2)
                {
                    enemy2 = enemy;
                    distanceMin2 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player1)).magnitude;
                }
            }
        }
        // The name-based RemoveAll throws on a null entry or a null Wrapper in the focus list. The
        // empty handler then skips the remaining promotions, and sides are still recomputed below.
        try
        {
            if (enemy1 != null && enemy1.Wrapper != null) // Cause character destruction at kill is not reported in the list
            {
                enemiesFocusP1.RemoveAll(x => x.Wrapper.name == enemy1.Wrapper.name);
                enemiesAttackP1.Add(enemy1);
                enemy1.IsActif = true;
            }

            if (enemy2 != null && enemy2.Wrapper != null) // Cause character destruction at kill is not reported in the list
            {
                enemiesFocusP1.RemoveAll(x => x.Wrapper.name == enemy2.Wrapper.name);
                enemiesAttackP1.Add(enemy2);
                enemy2.IsActif = true;
            }
        }
        catch (System.NullReferenceException)
        {

        }

        ReassignAttackFrontAndBack(player1);
    }

    /// <summary>
    /// Same rebuild for player2, with distances measured to player2; it does nothing unless two
    /// players are active.
    /// </summary>
    public void ReassignAttackingPlayer2()
    {
        if (nbJoueursActifs != 2)
            return;

        // dans un premier temps on déplace les ennemis en attaque dans les focus
        foreach (EnemyStateMachine enemy in enemiesAttackP2)
        {
            enemiesFocusP2.Add(enemy);
            enemy.IsActif = false;
        }
        enemiesAttackP2.Clear();

        // ensuite on trouve deux options :
        EnemyStateMachine enemy1 = null;
        float distanceMin1 = 1000000000f;

        EnemyStateMachine enemy2 = null;
        float distanceMin2 = 1000000000f;

        foreach (EnemyStateMachine enemy in enemiesFocusP2)
        {
            if (enemy1 == null)
            {
                enemy1 = enemy;
                distanceMin1 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player2)).magnitude;
            }
            else
            {
                float currentDistance = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player2)).magnitude;
                if (currentDistance < distanceMin1)
                {
                    enemy2 = enemy1;
                    distanceMin2 = distanceMin1;

                    enemy1 = enemy;
                    distanceMin1 = currentDistance;
                }
                else if (enemy2 == null)
                {
                    enemy2 = enemy;
                    distanceMin2 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player2)).magnitude;
                }
                else if (currentDistance < distanceMin2)
                {
                    enemy2 = enemy;
                    distanceMin2 = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player2)).magnitude;
                }
            }
        }
        if (enemy1 != null)
        {
            enemiesFocusP2.RemoveAll(x => x.Wrapper.name == enemy1.Wrapper.name);
            enemiesAttackP2.Add(enemy1);
            enemy1.IsActif = true;
        }

        if (enemy2 != null)
        {
            enemiesFocusP2.RemoveAll(x => x.Wrapper.name == enemy2.Wrapper.name);
            enemiesAttackP2.Add(enemy2);
            enemy2.IsActif = true;
        }
        ReassignAttackFrontAndBack(player2);
    }


    /// <summary>
    /// First hands every unassigned enemy to player1's focus list, in single-player mode too. In
    /// two-player mode it then moves each focus list's furthest enemy, measured to that list's own
    /// player, to the other list until the sizes differ by at most one. Example: sizes 1 and 5; 1
    /// &lt; 4 moves one to give 2 and 4, 2 &lt; 3 moves another to give 3 and 3, and both loops
    /// stop.
    /// </summary>
    public void RebalanceInactiveEnemies()
    {
        // d'abord on remet les ennemis désassignés.
        foreach (EnemyStateMachine enemy in enemiesUnassigned)
        {
            enemiesFocusP1.Add(enemy);
            enemy.AttachedPlayer = player1;
        }
        enemiesUnassigned.Clear();

        if (nbJoueursActifs == 1)
            return;

        // The loop condition means the larger list has at least two entries, and a non-empty list
        // yields a furthest enemy because any finite distance beats the -1 starting value.
        while (enemiesFocusP1.Count < enemiesFocusP2.Count - 1)
        {
            EnemyListElements checkListFocusP2 = GetEnemyListElements(enemiesFocusP2, player2);
            if (checkListFocusP2.furtherEnemy != null)
            {
                enemiesFocusP2.RemoveAll(x => x.Wrapper.name == checkListFocusP2.furtherEnemy.Wrapper.name);
                enemiesFocusP1.Add(checkListFocusP2.furtherEnemy);
                checkListFocusP2.furtherEnemy.AttachedPlayer = player1;
            }
        }
        while (enemiesFocusP2.Count < enemiesFocusP1.Count - 1)
        {
            EnemyListElements checkListFocusP1 = GetEnemyListElements(enemiesFocusP1, player1);
            if (checkListFocusP1.furtherEnemy != null)
            {
                enemiesFocusP1.RemoveAll(x => x.Wrapper.name == checkListFocusP1.furtherEnemy.Wrapper.name);
                enemiesFocusP2.Add(checkListFocusP1.furtherEnemy);
                checkListFocusP1.furtherEnemy.AttachedPlayer = player2;
            }
        }
    }

    /// <summary>
    /// Result of one scan of a list: the nearest and furthest enemy with their distances. For an
    /// empty list both enemies are null and the distances keep the starting values set in
    /// GetEnemyListElements.
    /// </summary>
    public struct EnemyListElements
    {
        public EnemyStateMachine nearestEnemy;
        public EnemyStateMachine furtherEnemy;
        public float nearestEnemyDistance;
        public float furtherEnemyDistance;
    }

    /// <summary>
    /// Scans the list once, measuring each enemy to the player with MinVectorBetweenTwoRect on
    /// their small body boxes. On ties the nearest keeps the earliest enemy (strict &lt;), while
    /// the furthest takes the latest (&gt;=), and a one-element list returns that enemy in both
    /// slots. Example: distances 2, 1, 2 give the second enemy as nearest and the third as
    /// furthest.
    /// </summary>
    private EnemyListElements GetEnemyListElements(List<EnemyStateMachine> enemies, PlayableChar player)
    {
        EnemyListElements returnList = new EnemyListElements();
        // Any distance under 1e8 beats the nearest start and any distance of at least -1 beats the
        // furthest start, so the first enemy fills both slots.
        returnList.nearestEnemyDistance = 100000000f;
        returnList.furtherEnemyDistance = -1f;
        returnList.nearestEnemy = null;
        returnList.furtherEnemy = null;

        foreach (EnemyStateMachine enemy in enemies)
        {
            float distance = MinVectorBetweenTwoRect(GetSmallBodyRect(enemy), GetSmallBodyRect(player)).magnitude;
            if (distance < returnList.nearestEnemyDistance)
            {
                returnList.nearestEnemyDistance = distance;
                returnList.nearestEnemy = enemy;
            }
            if (distance >= returnList.furtherEnemyDistance)
            {
                returnList.furtherEnemyDistance = distance;
                returnList.furtherEnemy = enemy;
            }
        }

        return returnList;
    }

    /// <summary>
    /// Fonction utilisée lorsqu'un nouvel ennemi apparait afin de l'ajouter dans une liste
    /// </summary>
    /// <param name="enemy"></param>
    public void AddEnemy(EnemyStateMachine enemy)
    {
        // Enemies whose IsDependant is false skip the per-player lists and always go to the
        // independent list.
        if (!enemy.IsDependant)
        {
            LinkEnemyIndependant(enemy);
            return;
        }


        // The || short-circuits, so player2 is never read in single-player mode.
        if (nbJoueursActifs != 2 || player2.IsDead)   // le premier cas le plus simple : un joueur actifs ou le player2 est mort
        {
            LinkEnemyToPlayer1(enemy);
        }
        else
        {
            if (player1.IsDead)   // deuxième cas aussi trivial : le joueur1 est mort
            {
                LinkEnemyToPlayer2(enemy);
            }
            else     // cas le plus complexe : on prend les reglrs suivantes en compte dans l'ordre :
            {
                // Le joueur qui a le moins d'ennemis focus
                // Se remplir en attaque des deux côtés
                // Equilibrer les ennemis inactifs (de focus)
                float distanceToPlayer1 = Mathf.Abs(enemy.WrapperPosition.x - player1.WrapperPosition.x) + Mathf.Abs(enemy.WrapperPosition.y - player1.WrapperPosition.y);
                // These are Manhattan distances between wrapper positions, unlike the box
                // distances used elsewhere. Example: enemy at (2, 1), player1 at (0, 0) and
                // player2 at (5, 5) gives 3 and 7, so player1 is tried first.
                float distanceToPlayer2 = Mathf.Abs(enemy.WrapperPosition.x - player2.WrapperPosition.x) + Mathf.Abs(enemy.WrapperPosition.y - player2.WrapperPosition.y);

                // Order of preference: the nearer player if it has fewer than two attackers, then
                // the other player if it has fewer than two, then whichever has fewer focus
                // enemies, with a tie going to the nearer player. Equal distances take the player2
                // path below because this test is strict.
                if (distanceToPlayer1 < distanceToPlayer2)
                {
                    if (enemiesAttackP1.Count < 2)
                    {
                        LinkEnemyToPlayer1(enemy);
                        return;
                    }
                    if (enemiesAttackP2.Count < 2)
                    {
                        LinkEnemyToPlayer2(enemy);
                        return;
                    }
                    if (enemiesFocusP1.Count <= enemiesFocusP2.Count)
                    {
                        LinkEnemyToPlayer1(enemy);
                        return;
                    }
                    LinkEnemyToPlayer2(enemy);
                    return;
                }
                if (enemiesAttackP2.Count < 2)
                {
                    LinkEnemyToPlayer2(enemy);
                    return;
                }
                if (enemiesAttackP1.Count < 2)
                {
                    LinkEnemyToPlayer1(enemy);
                    return;
                }
                if (enemiesFocusP2.Count <= enemiesFocusP1.Count)
                {
                    LinkEnemyToPlayer2(enemy);
                    return;
                }
                LinkEnemyToPlayer1(enemy);
            }
        }
    }

    /// <summary>
    /// Picks a player for an independent enemy: the living one if the other is dead, otherwise the
    /// player with fewer independent enemies already attached. On a tie it takes the nearer player
    /// by straight-line distance, and exact ties go to player1. Whatever the branch, the enemy is
    /// then flagged active and listed as independent.
    /// </summary>
    private void LinkEnemyIndependant(EnemyStateMachine enemy)
    {
        if (nbJoueursActifs == 2)
        {
            if (player1.IsDead)
            {
                enemy.AttachedPlayer = player2;
            }
            else if (player2.IsDead)
            {
                enemy.AttachedPlayer = player1;
            }
            else // d'abord on vérifie quel joueur a le moins d'enemis rattachés dans sa liste, si une liste est plus vide, on lui donne l'ennemi, sinon on regarde le plus proche des deux	
            {
                int nbIndeToP1 = 0;
                int nbIndeToP2 = 0;
                enemiesIndependant.ForEach(enemyStateMachine =>
                {
                    // Attachment is compared by wrapper name, and an entry attached to neither
                    // name is not counted.
                    if (enemyStateMachine.AttachedPlayer.Wrapper.name == player1.Wrapper.name)
                    {
                        nbIndeToP1++;
                    }
                    else if (enemyStateMachine.AttachedPlayer.Wrapper.name == player2.Wrapper.name)
                    {
                        nbIndeToP2++;
                    }

                }
                );
                if (nbIndeToP1 < nbIndeToP2)
                {
                    enemy.AttachedPlayer = player1;
                }
                else if (nbIndeToP1 > nbIndeToP2)
                {
                    enemy.AttachedPlayer = player2;
                }
                else if (Vector2.Distance(enemy.WrapperPosition, player1.WrapperPosition) <= Vector2.Distance(enemy.WrapperPosition, player2.WrapperPosition))
                {
                    enemy.AttachedPlayer = player1;
                }
                else
                {
                    enemy.AttachedPlayer = player2;
                }
            }
        }
        else
        {
            // In single-player mode every independent enemy goes to player1.
            enemy.AttachedPlayer = player1;
        }
        enemy.IsActif = true;
        enemiesIndependant.Add(enemy);
    }


    /// <summary>
    /// Attaches the enemy to player1 and lists it as an active attacker while player1 has fewer
    /// than two, otherwise as an inactive focus enemy. It never removes the enemy from other lists,
    /// so an enemy already listed elsewhere ends up listed twice.
    /// </summary>
    private void LinkEnemyToPlayer1(EnemyStateMachine enemy)
    {
        enemy.AttachedPlayer = player1;
        if (enemiesAttackP1.Count < 2)
        {
            enemy.IsActif = true;
            enemiesAttackP1.Add(enemy);
            ReassignAttackFrontAndBack(player1);
        }
        else
        {
            enemy.IsActif = false;
            enemiesFocusP1.Add(enemy);
        }
    }

    /// <summary>
    /// Same as LinkEnemyToPlayer1, for player2.
    /// </summary>
    private void LinkEnemyToPlayer2(EnemyStateMachine enemy)
    {
        enemy.AttachedPlayer = player2;
        if (enemiesAttackP2.Count < 2)
        {
            enemy.IsActif = true;
            enemiesAttackP2.Add(enemy);
            ReassignAttackFrontAndBack(player2);
        }
        else
        {
            enemy.IsActif = false;
            enemiesFocusP2.Add(enemy);
        }
    }
    /// <summary>
    /// Retourne le rectangle de plus petite dimension du BodyCollide d'un personnage
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public Rect GetSmallBodyRect(Character character)
    {
        // Builds a fixed 0.1 by 0.1 box whose lower x and y corner sits at the trigger's world
        // position. Every character is therefore measured with the same tiny box, whatever the
        // size of its collider.
        if (character != null && character.SmallBodyTrigger != null)
        {
            return new Rect(
                            character.SmallBodyTrigger.transform.position.x,
                            character.SmallBodyTrigger.transform.position.y,
                            0.1f,
                            0.1f);
        }
        // A null character or trigger yields an empty Rect at the origin, so distances to it are
        // measured from the world origin instead of failing.
        return new Rect();
    }

    /// <summary>
    /// Retourne le plus petit vecteur possible entre deux rectangle de taille fixe passé en paramètre
    /// </summary>
    /// <param name="rect1"></param>
    /// <param name="rect2"></param>
    /// <returns></returns>
    static public Vector2 MinVectorBetweenTwoRect(Rect rect1, Rect rect2)
    {

        // Components are rect1 sides minus rect2 sides, so the vector points from rect2 toward
        // rect1; the callers here only use its magnitude.
        Vector2 result = Vector2.zero;

        // Rect.Overlaps uses strict comparisons, so boxes that only touch on an edge do not count
        // as overlapping and continue below.
        if (rect1.Overlaps(rect2)) // true.. c'est le cas dans 99% des cas on skip le reste (optimisation)
        {
            return result;
        }

        //x max is right side
        //x min is left side
        //y max is bottom
        // y min is top

        if (rect1.xMin < rect2.xMin) // rect 1 en left
        {
            // Apart on x: the x gap is stored and the y axis is examined next, so boxes apart on
            // both axes get a diagonal vector.
            if (rect1.xMax < rect2.xMin) // no overlap
            {
                result += new Vector2(rect1.xMax - rect2.xMin, 0f);
            }
            else // overlap
            {
                // The x ranges overlap but the boxes do not, so they must be apart on y, and the
                // pure y gap is returned.
                if (rect1.yMin < rect2.yMin) // rect 1  en top (rect2 en bottom)
                {
                    return new Vector2(0f, rect1.yMax - rect2.yMin);
                }
                else
                {
                    return new Vector2(0f, rect1.yMin - rect2.yMax);
                }
            }
        }
        //à partir de là rect1.xmin > rect2.xmin
        else if (rect2.xMax < rect1.xMin) //no overlap
        {
            // rect1 lies to the right with a gap, which gives a positive x component.
            result += new Vector2(rect1.xMin - rect2.xMax, 0f);
        }
        else
        {
            if (rect1.yMin < rect2.yMin) // rect 1  en top (rect2 en bottom)
            {
                return new Vector2(0f, rect1.yMax - rect2.yMin);
            }
            else
            {
                return new Vector2(0f, rect1.yMin - rect2.yMax);
            }
        }

        // et si on n'a pas returned..calcul y maintenant ...
        if (rect1.yMin < rect2.yMin) // rect 1  en top (rect2 en bottom)
        {
            if (rect1.yMax < rect2.yMin) // no overlap
            {
                result += new Vector2(0f, rect1.yMax - rect2.yMin);
            }
            else //overlap
            {
                // The y ranges overlap after an x gap was stored, so that x gap alone is returned,
                // recomputed from the same sides.
                if (rect1.xMin < rect2.xMin)
                {
                    return new Vector2(rect1.xMax - rect2.xMin, 0f);
                }
                else
                {
                    return new Vector2(rect1.xMin - rect2.xMax, 0f);
                }
            }
        }
        //à partir de là rect1.yMin > rect2.yMin
        else if (rect2.yMax < rect1.yMin) //no overlap
        {
            result += new Vector2(0f, rect1.yMin - rect2.yMax);
        }
        else //overlap
        {
            if (rect1.xMin < rect2.xMin)
            {
                return new Vector2(rect1.xMax - rect2.xMin, 0f);
            }
            else
            {
                return new Vector2(rect1.xMin - rect2.xMax, 0f);
            }
        }
        // Reached only when the boxes are apart on both axes. Example: enemy at (3, 4) and player
        // at (0, 0) give x 3 - 0.1 = 2.9 and y 4 - 0.1 = 3.9, so the result is (2.9, 3.9) with
        // length about 4.86. With the enemy at (2, 0) the y ranges overlap instead, and (1.9, 0)
        // is returned earlier.
        return result;
    }

    // Update is called on every frame
    public void Update()
    {
        // on check si on doit réaffecter des ennemis en attaque
        if (enemiesAttackP1.Count < 2 && enemiesFocusP1.Count > 0)
        {
            // Refilling is a full rebuild of that player's attackers, and it runs on any frame
            // where the attack list is below two while enemies wait.
            ReassignAttackingPlayer1();
        }

        if (nbJoueursActifs == 2 && (enemiesAttackP2.Count < 2 && enemiesFocusP2.Count > 0))
        {
            ReassignAttackingPlayer2();
        }

        // on set les ennemis comme actifs :
        foreach (EnemyStateMachine enemy in enemiesAttackP1)
        {
            // Attackers are forced active on every frame, which undoes any path that flagged one
            // inactive while it stayed in an attack list.
            if (!enemy.IsActif)
                enemy.IsActif = true;
        }
        foreach (EnemyStateMachine enemy in enemiesAttackP2)
        {
            if (!enemy.IsActif)
                enemy.IsActif = true;
        }

        // on update l'attaque devant et derrière si jamais il n'y a qu'un seul ennemi en attaque :
        if (enemiesAttackP1.Count == 1)
        {
            // A lone attacker's side depends on positions that keep changing, so it is refreshed
            // every frame; with two or more attackers, sides are recomputed only through the other
            // methods.
            ReassignAttackFrontAndBack(player1);
        }

        if (nbJoueursActifs == 2 && enemiesAttackP2.Count == 1)
        {
            ReassignAttackFrontAndBack(player2);
        }

        if (nbJoueursActifs == 2)
        {
            // A player who dies or reaches game over hands every enemy to the survivor's focus
            // list, and the survivor's attackers are rebuilt from that list. The dead player's
            // lists are emptied, so on later frames only the survivor's rebuild repeats.
            if (player1.IsDead || player1.GameOver)
            {
                foreach (EnemyStateMachine enemy in enemiesAttackP1)
                {
                    enemiesFocusP2.Add(enemy);
                    enemy.AttachedPlayer = player2;
                }

                foreach (EnemyStateMachine enemy in enemiesFocusP1)
                {
                    enemiesFocusP2.Add(enemy);
                    enemy.AttachedPlayer = player2;
                }
                enemiesAttackP1.Clear(); ;
                enemiesFocusP1.Clear();

                ReassignAttackingPlayer2();
            }
            else if (player2.IsDead)
            {
                foreach (EnemyStateMachine enemy in enemiesAttackP2)
                {
                    enemiesFocusP1.Add(enemy);
                    enemy.AttachedPlayer = player1;
                }

                foreach (EnemyStateMachine enemy in enemiesFocusP2)
                {
                    enemiesFocusP1.Add(enemy);
                    enemy.AttachedPlayer = player1;
                }

                enemiesAttackP2.Clear(); ;
                enemiesFocusP2.Clear();
                ReassignAttackingPlayer1();
            }
            else if (player1.IsDead && player2.IsDead)
            {
                foreach (EnemyStateMachine enemy in enemiesAttackP2)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }

                foreach (EnemyStateMachine enemy in enemiesFocusP2)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }

                foreach (EnemyStateMachine enemy in enemiesAttackP1)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }

                foreach (EnemyStateMachine enemy in enemiesFocusP1)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }
                enemiesAttackP1.Clear();
                enemiesFocusP1.Clear();
                enemiesAttackP2.Clear();
                enemiesFocusP2.Clear();
            }
        }
        else if (nbJoueursActifs == 1)
        {
            // In single-player mode a dead player1 releases every attack and focus enemy to the
            // unassigned list with no player, and RebalanceInactiveEnemies can later hand them
            // back to player1. Independent enemies are not touched.
            if (player1.IsDead)
            {
                foreach (EnemyStateMachine enemy in enemiesAttackP1)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }

                foreach (EnemyStateMachine enemy in enemiesFocusP1)
                {
                    enemiesUnassigned.Add(enemy);
                    enemy.AttachedPlayer = null;
                }
                enemiesAttackP1.Clear();
                enemiesFocusP1.Clear();
            }
        }
    }

    /// <summary>
    /// Pauses the other player and every enemy while calling PauseEnd on the given player so it
    /// keeps running. It does not set GamePaused, so a later PauseAll still applies.
    /// </summary>
    public void PauseAllExceptPlayer(PlayableChar player)
    {
        if (GamePaused == true)
            return;

        if (nbJoueursActifs == 2)
        {
            if (player == player1)
            {
                player2.Pause();
            }
            else
            {
                player1.Pause();
            }
        }
        player.PauseEnd();

        // Every object tagged enemy is visited, and objects without an EnemyStateMachine are
        // skipped. When the state machine is disabled, its EnemyCinematic component is paused
        // instead.
        foreach (GameObject enemyWrapper in GameObject.FindGameObjectsWithTag("enemy"))
        {
            EnemyStateMachine enemyToPause = enemyWrapper.GetComponent<EnemyStateMachine>();
            if (enemyToPause != null)
            {
                if (enemyToPause.enabled)
                    enemyToPause.Pause();
                else
                    enemyToPause.GetComponent<EnemyCinematic>().Pause();
            }
        }
    }

    public void PauseAll()
    {
        // A second call while paused does nothing, so pauses do not stack.
        if (GamePaused == true)
            return;
        player1.Pause();
        if (nbJoueursActifs == 2)
        {
            player2.Pause();
        }


        foreach (GameObject enemyWrapper in GameObject.FindGameObjectsWithTag("enemy"))
        {
            EnemyStateMachine enemyToPause = enemyWrapper.GetComponent<EnemyStateMachine>();
            if (enemyToPause != null)
            {
                if (enemyToPause.enabled)
                    enemyToPause.Pause();
                else
                    enemyToPause.GetComponent<EnemyCinematic>().Pause();
            }
        }
        // Set only after every Pause call has run.
        GamePaused = true;
    }

    public void EndPauseAll()
    {
        // While a fury is running, ending a pause goes back to the fury state in which only that
        // player moves. GamePaused is cleared first because PauseAllExceptPlayer returns at once
        // while it is true.
        if (PlayableChar.FuryLaunched != null)
        {
            GamePaused = false;
            PauseAllExceptPlayer(PlayableChar.FuryLaunched);
            return;
        }
        // Otherwise players and enemies resume through the same enabled or cinematic split that
        // pausing used.
        player1.PauseEnd();
        if (nbJoueursActifs == 2)
        {
            player2.PauseEnd();
        }

        foreach (GameObject enemyWrapper in GameObject.FindGameObjectsWithTag("enemy"))
        {
            EnemyStateMachine enemy = enemyWrapper.GetComponent<EnemyStateMachine>();
            if (enemy != null)
            {
                if (enemy.enabled)
                    enemy.PauseEnd();
                else
                    enemy.GetComponent<EnemyCinematic>().PauseEnd();
            }
        }
        GamePaused = false;
    }

    /// <summary>
    /// Lorsqu'un joueur est gameover, supprimer ses ennemis et les assigner aux restants
    /// </summary>
    public void PlayerGameover(PlayableChar player)
    {
        // Only acts in two-player mode, and afterwards the game runs as single-player here, in the
        // save data and in the camera.
        if (nbJoueursActifs != 2)
            return;

        // player2's enemies are moved over to player1, and the P2 lists are replaced by new empty
        // lists.
        if (player == player2)
        {
            foreach (EnemyStateMachine enemy in enemiesAttackP2)
            {
                enemiesAttackP1.Add(enemy);
                LinkEnemyToPlayer1(enemy);
            }
            foreach (EnemyStateMachine enemy in enemiesFocusP2)
            {
                enemiesFocusP1.Add(enemy);
                LinkEnemyToPlayer1(enemy);
            }
            enemiesAttackP2 = new List<EnemyStateMachine>();
            enemiesFocusP2 = new List<EnemyStateMachine>();
        }
        // When player1 leaves, the remaining player moves into the player1 slot, because the
        // single-player paths read only player1 and the P1 lists. The camera's player references
        // are shifted the same way.
        if (player == player1)
        {
            player1 = player2;
            player2 = null;


            foreach (EnemyStateMachine enemy in enemiesAttackP1)
            {
                LinkEnemyToPlayer1(enemy);
            }

            // en focus p1 ET au focus p2
            foreach (EnemyStateMachine enemy in enemiesFocusP1)
            {
                LinkEnemyToPlayer1(enemy);
            }

            foreach (EnemyStateMachine enemy in enemiesAttackP2)
            {
                enemiesAttackP1.Add(enemy);
                LinkEnemyToPlayer1(enemy);
            }
            foreach (EnemyStateMachine enemy in enemiesFocusP2)
            {
                enemiesFocusP1.Add(enemy);
                LinkEnemyToPlayer1(enemy);
            }
            enemiesAttackP2 = new List<EnemyStateMachine>();
            enemiesFocusP2 = new List<EnemyStateMachine>();

            if (cameraMoves)
            {
                cameraMoves.player1 = cameraMoves.player2;
                cameraMoves.cinematicPlayer1 = cameraMoves.cinematicPlayer2;
            }
        }
        // The count drops to 1 in this component, in the current save data and in the camera, so
        // every two-player branch is skipped from here on.
        nbJoueursActifs = 1;
        cameraMoves.globalDataManager.currentSaveData.Nb_players = 1;
        cameraMoves.nbJoueursActifs = 1;

    }

    /// <summary>
    /// Empties all six lists without changing any enemy's active flag or attached player.
    /// </summary>
    public void ClearAllEnemies()
    {
        enemiesAttackP1.Clear();
        enemiesAttackP2.Clear();
        enemiesFocusP1.Clear();
        enemiesFocusP2.Clear();
        enemiesIndependant.Clear();
        enemiesUnassigned.Clear();
    }
}
