/*
 * Runs on an enemy's wrapper object. It destroys the wrapper once dead is set, and nudges
 * overlapping enemies apart in y. Moving enemies that bump another enemy re-pick a state, and wall
 * contacts set blocked flags. Obstacle hits are sorted into top, right, left or bottom, which puts
 * the state machine into Shift with a direction code. Start caches the state machine and computes
 * the two angles used to sort obstacle hits from the wrapper's box shape.
 */
using UnityEngine;

public class EnemyWrapper : MonoBehaviour
{
    /// <summary>
    /// Set to true elsewhere; Update then destroys the wrapper on the next unpaused frame.
    /// </summary>
    [HideInInspector]
    public bool dead;

    private EnemyStateMachine thisStateMachine;

    /// <summary>
    /// topAngle is the angle from straight up to the box's corner diagonal, and sideAngle is its
    /// complement.
    /// </summary>
    private float topAngle, sideAngle;

    [HideInInspector]
    public bool isShifting;

    void Start()
    {
        thisStateMachine = GetComponentInChildren<EnemyStateMachine>();
        dead = false;

        Vector2 scaledSize = GetComponent<BoxCollider2D>().size;
        // The box size is scaled by localScale so the angles match the on-screen shape. A scaled
        // size of 2 × 1 gives atan(2) ≈ 63.4° for the top and 26.6° for the sides (57.29578
        // converts radians to degrees).
        scaledSize = Vector2.Scale(scaledSize, (Vector2)transform.localScale);
        topAngle = Mathf.Atan(scaledSize.x / scaledSize.y) * 57.29578f;
        sideAngle = 90 - topAngle;

    }

    void Update()
    {

        if (thisStateMachine == null || thisStateMachine.IsPaused)
        {
            return;
        }

        if (dead)
        {
            Destroy(gameObject);
        }

    }

    //Empilement des sprites
    public void OnTriggerStay2D(Collider2D other)
    {
        // When another enemy's ground trigger overlaps and the two y values are within 0.01, the
        // lower wrapper is moved to 0.015 below the other, so the two never share almost the same
        // y.
        if (other.name == "groundTrigger" && other.transform.parent.tag == "enemyWrapper" && other.transform.parent.name != name && thisStateMachine.enabled)
        {
            if(Mathf.Abs(transform.position.y - other.transform.parent.position.y) <= 0.01f)
            {
                if (transform.position.y < other.transform.parent.position.y)
                {
                    transform.position = new Vector3(transform.position.x, other.transform.parent.position.y - 0.015f, transform.position.z);
                }
            }
        }

        // None of the following reactions run while paused, shifting, busy or attacking.
        if (thisStateMachine == null)
        {
            return;
        }

        if (thisStateMachine.IsPaused)
        {
            return;
        }

        if (thisStateMachine.currentState == EnemyStateMachine.Etat.Shift)
        {
            return;
        }

        if (thisStateMachine.currentState == EnemyStateMachine.Etat.Busy)
        {
            return;
        }

        if(thisStateMachine.currentState == EnemyStateMachine.Etat.Attack)
        {
            return;
        }

        if (other.tag == "enemyWrapper")
        {
            if (thisStateMachine.currentState == EnemyStateMachine.Etat.TurnAroundPlayer)
            {
                return;
            }

            if (thisStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove)
            {
                return;
            }

            // Finds the other enemy's state machine through its wrapper's "animator" child path.
            EnemyStateMachine otherEnemyStateMachine = GameObject.Find(other.name + "/animator").GetComponent<EnemyStateMachine>();

            // No reaction if either enemy is idle or moving back, or if the other is busy or doing
            // a special move.
            if (otherEnemyStateMachine.currentState == EnemyStateMachine.Etat.Idle || thisStateMachine.currentState == EnemyStateMachine.Etat.Idle || otherEnemyStateMachine.currentState == EnemyStateMachine.Etat.MoveBack || otherEnemyStateMachine.currentState == EnemyStateMachine.Etat.Busy || otherEnemyStateMachine.currentState == EnemyStateMachine.Etat.SpecialMove || thisStateMachine.currentState == EnemyStateMachine.Etat.MoveBack)
            {
                return;
            }


            thisStateMachine.ReinitPhase();

            if (!thisStateMachine.IsActif)
            {
                thisStateMachine.currentState = EnemyStateMachine.Etat.Wait;
            }
            else
            {
                // Random.Range with integer bounds returns 0 or 1, so an active enemy picks Idle
                // or MoveForward with equal chance.
                thisStateMachine.currentState = Random.Range(0,2) > 0? EnemyStateMachine.Etat.Idle : EnemyStateMachine.Etat.MoveForward;
            }
        }
        else if (other.tag == "obstacle")
        {
            return;
        }
    }

    public void OnCollisionStay2D(Collision2D coll)
    {
        if (thisStateMachine == null)
        {
            return;
        }

        // The blocked flags are only ever set to true here, never cleared.
        if (coll.collider.tag == "wallLeft")
        {
            thisStateMachine.BlockedLeft = true;
        }
        else if (coll.collider.tag == "wallRight")
        {
            thisStateMachine.BlockedRight = true;
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (thisStateMachine == null)
        {
            return;
        }

        if (coll.collider.tag == "obstacle")
        {
            // The direction runs from the wrapper's origin to the first contact point. It is
            // tested against up (code 2), then right (3) and left (4); anything else counts as
            // bottom (1).
            Vector2 directCollision = (coll.contacts[0].point - (Vector2)transform.position);

            if (Vector3.Angle(directCollision, transform.up) <= topAngle)
            {
                Debug.Log("Collision on top");
                thisStateMachine.currentState = EnemyStateMachine.Etat.Shift;
                thisStateMachine.shiftCollider = coll.collider;
                thisStateMachine._forcedDirection = 2;

            }
            else if (Vector3.Angle(directCollision, transform.right) <= sideAngle)
            {
                Debug.Log("Collision on right");
                thisStateMachine.currentState = EnemyStateMachine.Etat.Shift;
                thisStateMachine.shiftCollider = coll.collider;
                thisStateMachine._forcedDirection = 3;

            }
            else if (Vector3.Angle(directCollision, -transform.right) <= sideAngle)
            {
                Debug.Log("Collision on Left");
                thisStateMachine.currentState = EnemyStateMachine.Etat.Shift;
                thisStateMachine.shiftCollider = coll.collider;
                thisStateMachine._forcedDirection = 4;
            }
            else
            {
                Debug.Log("Collision on Bottom");
                thisStateMachine.currentState = EnemyStateMachine.Etat.Shift;
                thisStateMachine.shiftCollider = coll.collider;
                thisStateMachine._forcedDirection = 1;
            }

            return;
        }

        // Any non-obstacle collision ends a Cuisinier's lariat and sends it back to idle and
        // moving forward.
        if ( thisStateMachine.GetType() == typeof(CuisinierStateMachine) )
        {
            CuisinierStateMachine cuisinier = (CuisinierStateMachine)thisStateMachine;
            if (cuisinier.IsPerformingLariat)
            {
                cuisinier.IsPerformingLariat = false;
                cuisinier.currentState = EnemyStateMachine.Etat.MoveForward;
                cuisinier.CharAnimator.Play("idle");
            }
        }
    }


}
