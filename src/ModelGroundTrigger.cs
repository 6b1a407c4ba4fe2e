/*
 * Pins the object to its parent's origin by resetting its local position to zero on every frame.
 */
using UnityEngine;

public class ModelGroundTrigger : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.localPosition = Vector3.zero;
    }
}
