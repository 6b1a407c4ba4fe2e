/*
 * Keeps this object at its starting x plus the camera's x, so with a start x of 2 and the camera
 * at 10, it sits at 12.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraLeaves : MonoBehaviour
{
    private float defaultX;

    private void Start()
    {
        defaultX = transform.position.x;
    }
    private void Update()
    {
        //follows the camera on x axis
        transform.position = new Vector3(Camera.main.transform.position.x + defaultX, transform.position.y, transform.position.z);
    }
}
