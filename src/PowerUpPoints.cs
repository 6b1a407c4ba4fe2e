using UnityEngine;

/// <summary>
/// Holds a PointsModifier value, 1000 unless set in the inspector.
/// </summary>
public class PowerUpPoints : MonoBehaviour {

    public int PointsModifier = 1000;

}
