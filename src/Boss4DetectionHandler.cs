using UnityEngine;

public class Boss4DetectionHandler : EnemyDetectionHandler
{
    private float attackTimer;
    public float attackCD = 2;

    public void Awake()
    {
        attackTimer = attackCD;
    }

    /// <summary>
    /// Counts attackTimer down while the trigger stays occupied and passes the contact to the base
    /// handler only once it reaches 0. Being in Attack refills the timer and gives the rock launch
    /// a 1.5 s cooldown, so with attackCD 2 roughly two seconds of contact outside Attack must pass
    /// before the next base call.
    /// </summary>
    public override void OnTriggerStay2D(Collider2D other)
    {
        if (attackTimer >0)
        {
            attackTimer -= Time.deltaTime;
        }

        if(thisEnemyStateMachine.currentState == EnemyStateMachine.Etat.Attack)
        {
            attackTimer = attackCD;
            ((Boss4StateMachine)thisEnemyStateMachine).AddCDtoLaunchRock(1.5f);
        }

        if (attackTimer > 0)
            return;

        base.OnTriggerStay2D(other);
    }
}
