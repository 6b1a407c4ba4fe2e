using UnityEngine;

/// <summary>
/// Boss 5 hurt handling: player hits deal no damage while the parry is active.
/// </summary>
public class Boss5TriggerHandler : EnemyTriggerHandler
{
    Boss5StateMachine boss5;

    public override void Start()
    {
        boss5 = transform.parent.GetComponentInChildren<Boss5StateMachine>();
        base.Start();
    }

    protected override void playerHit(PlayableChar player)
    {
        // si la tour parry il n'y a pas de dégats si les attaque sont bloqué
        if (boss5.IsPerformingParry)
        {
            return;
        }

        base.playerHit(player);
    }
}
