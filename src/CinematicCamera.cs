using UnityEngine;

public class CinematicCamera : MonoBehaviour {

    public float limitUp;
    public float limitLeft = 3.81f;
    public float limitRight = 9.5f;
    public float limitDown = -1.03f;

    void Awake()
    {
        // this is for cinematic camera
        // put the camera at the center of the camera and it won't move unless we move the parent
        Camera.main.transform.position = transform.position;
    }
	void Start () {
     
    }
	
	// Update is called once per frame
	void Update () {

        // Only the first exceeded limit is applied, X before Y, so a corner overshoot clamps one
        // axis per frame and leaves the other where it was.
        if (transform.parent.transform.position.x < limitLeft)
        {
            // Passing no Z to the Vector3 sets it to zero.
            transform.position = new Vector3(limitLeft, transform.position.y);

        } else
        if (transform.parent.transform.position.x > limitRight)
        {
            transform.position = new Vector3(limitRight, transform.position.y);

        } else
        if (transform.parent.transform.position.y < limitDown)
        {
            transform.position = new Vector3(transform.position.x, limitDown);

        } else
        if (transform.parent.transform.position.y > limitUp) {
            transform.position = new Vector3(transform.position.x, limitUp);
        }else
        transform.localPosition = Vector3.zero; 

        // The main camera follows this object's X and Y but keeps its own Z so the view depth
        // stays the same.
        Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
    }
}
