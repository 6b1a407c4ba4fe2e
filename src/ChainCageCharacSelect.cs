using UnityEngine;

public class ChainCageCharacSelect : MonoBehaviour {

    [HideInInspector]
    public bool breaking;
    private Animator anim;
    // Use this for initialization
    void Start()
    {
        breaking = false;
    anim = GetComponent<Animator>();
    }

	// Update is called once per frame
	void Update () {
	// Once breaking is set from outside, the break flag is set again every frame.
	if(breaking)
        {
            anim.SetBool("break", true);
        }
	}
}
