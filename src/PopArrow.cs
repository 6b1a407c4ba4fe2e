using UnityEngine;

public class PopArrow : MonoBehaviour
{
    public GameObject arrowGO;

	// Use this for initialization
	void Start ()
    {
	    
	}

    // Update is called once per frame
    void Update ()
    {

	}

    public GameObject PopNewArrow(Vector3 position)
    {
        // Returns the new instance so the caller can set it up.
        return GameObject.Instantiate(arrowGO, position, new Quaternion());
    }
}
