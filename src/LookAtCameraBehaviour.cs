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
        if (Camera.main == null)
        {
            // Camera.main is null when no enabled camera is tagged MainCamera.
            return;
        }

        // Make sure that we're only looking at the camera on the x-z plane.
        transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z));
    }
}
