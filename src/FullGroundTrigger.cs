/*
 * Sits on a character's ground collider and knocks enemies out of certain moves when they touch
 * something. A contact while an enemy is in TurnAroundPlayer or SpecialMove switches it to Shift.
 * While contact lasts, it also checks for another character's fullGroundTrigger at exactly the
 * same wrapper y and calls WrapperTranslate with small offsets so the two stop sharing that y.
 */
using UnityEngine;

public class FullGroundTrigger : MonoBehaviour
{
    // parti du corps d'un character qui gère les collisions avec le décors
    // il s'agit de se placer sur le trigger du wrapper afin de connaitre le character lié
    private Character character;
    // Use this for initialization
    void Awake()
    {
        // The Character is searched for among the parent's children, so this object must sit
        // beside it under the same parent.
        character = transform.parent.GetComponentInChildren<Character>();
    }

    public void OnColliderEnter2D(Collision2D coll)
    {
        if (character.IsPaused)
        {
            return;
        }

        if (character.IsEnemy())
        {
            EnemyStateMachine esm = (EnemyStateMachine)character;
            if (esm.currentState == EnemyStateMachine.Etat.TurnAroundPlayer || esm.currentState == EnemyStateMachine.Etat.SpecialMove)
            {
                esm.currentState = EnemyStateMachine.Etat.Shift;
                Debug.Log("collision");
            }
        }
    }

    public void OnColliderStay2D(Collision2D coll)
    {
        if (character.IsPaused)
        {
            return;
        }

        if (character.IsEnemy())
        {
            EnemyStateMachine esm = (EnemyStateMachine)character;
            if (esm.currentState == EnemyStateMachine.Etat.TurnAroundPlayer || esm.currentState == EnemyStateMachine.Etat.SpecialMove)
            {
                esm.currentState = EnemyStateMachine.Etat.Shift;
                Debug.Log("collision");
            }

            if (coll.collider.tag == "fullGroundTrigger")
            {
                Character otherCharacter = coll.collider.transform.parent.GetComponent<Character>();
                // Exact float equality: only identical wrapper y values trigger the 0.01 offsets.
                if (otherCharacter.WrapperPosition.y == character.WrapperPosition.y)
                {
                    character.WrapperTranslate(0, 0.01f, 0.01f);
                }
            }
        }
    }
}
