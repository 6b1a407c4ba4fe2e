/*
 * When any collider enters the wrapper's trigger while the child boss 2 is in MoveBack, it targets
 * one unit right of the wrapper and switches to MoveForward.
 */
using UnityEngine;

public class Boss2Wrapper : MonoBehaviour
{

    Boss2StateMachine boss2;

	// Use this for initialization
	void Start () {
        boss2 = GetComponentInChildren<Boss2StateMachine>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (boss2.currentState == EnemyStateMachine.Etat.MoveBack) {
            boss2.targetPosition = new Vector2(transform.position.x + 1, transform.position.y);
            boss2.currentState = EnemyStateMachine.Etat.MoveForward;
        }
    }

}
