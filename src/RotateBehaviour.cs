using UnityEngine;

public class RotateBehaviour : MonoBehaviour
{
    // The amount that we want to rotate.
    public Vector3 RotationAmount;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Rotate.
        transform.Rotate(this.RotationAmount * Time.deltaTime);
    }
}
