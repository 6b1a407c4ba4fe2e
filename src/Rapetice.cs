/*
 * Shrinks its object every frame and drifts it left until the x scale is no longer positive, then
 * pins the scale to zero.
 */
using UnityEngine;

public class Rapetice : MonoBehaviour {

	public float speed = 0.01f;
	public float decalageGauche = 0.01f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (this.transform.localScale.x > 0) {
			// The scale is multiplied per frame, not per second, by (100 - speed) / 100; with
			// speed 0.01 it loses 0.01% each frame.
			float newscale = this.transform.localScale.x * (100 - speed) / 100;
			this.transform.localScale = new Vector3(newscale, newscale, 1);
			this.transform.position = new Vector3 (
				this.transform.position.x - decalageGauche * Time.deltaTime,
				this.transform.position.y,
				this.transform.position.z);
			
		} else {
			this.transform.localScale = Vector3.zero;
		}
		
	}
}
