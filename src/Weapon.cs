using UnityEngine;

/// <summary>
/// Marks a character's weapon child, which carries the weapon's BoxCollider2D (its hit box) and
/// SpriteRenderer. Characters find it with GetComponentInChildren.
/// </summary>
public class Weapon : MonoBehaviour
{
}
