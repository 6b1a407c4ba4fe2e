using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Do nothing if we don't have an active camera.
        if (Camera.current == null)
        {
            // Camera.current is only set while a camera renders, so in Update it can be null.
            return;
        }

        // Make sure that we're only looking at the camera on the x-z plane.
        transform.LookAt(new Vector3(Camera.current.transform.position.x, transform.position.y, Camera.current.transform.position.z));
    }
}
