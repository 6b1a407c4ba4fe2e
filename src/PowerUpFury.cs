/*
 * Holds a FuryModifier value, 20 unless set in the inspector.
 */
using UnityEngine;

public class PowerUpFury : MonoBehaviour {

    public float FuryModifier = 20;

}
