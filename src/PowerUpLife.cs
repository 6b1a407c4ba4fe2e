/*
 * Holds a LifeModifier value, 20 unless set in the inspector.
 */
using UnityEngine;

public class PowerUpLife : MonoBehaviour {

    public int LifeModifier = 20;

}
