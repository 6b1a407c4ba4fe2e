/*
 * Declares an EnemyStateMachine subtype that adds no members of its own.
 */
using UnityEngine;

public class EnemyWithJump : EnemyStateMachine
{
    

}
