using UnityEngine;

public class LookAtBehaviour : MonoBehaviour
{
    // The target marker.
    public Transform Target;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Check if we have a target
        if (Target != null)
        {
            // move the object
            transform.LookAt(Target);
        }
    }
}
