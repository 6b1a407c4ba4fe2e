/*
 * Copies flameAntiAir and flameOn into Animator bools every frame. Anti-air wins when both are
 * set, so at most one bool is ever true.
 */
using UnityEngine;

public class Boss3Flame : MonoBehaviour {

	public bool flameOn = false;
	public bool flameAntiAir = false;

	Animator animator;

	// Use this for initialization
	void Start () {
		flameOn = false;
		flameAntiAir = false;
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {

		if (flameAntiAir == true) {
			animator.SetBool("flameOn", false);
			animator.SetBool("flameAntiAir", true);
		}
		else if (flameOn == true) {
			animator.SetBool("flameOn", true);
			animator.SetBool("flameAntiAir", false);
		}
		else {
			animator.SetBool("flameOn", false);
			animator.SetBool("flameAntiAir", false);
		}
			
		
	}
}
