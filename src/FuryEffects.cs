/*
 * Staggers the start of three child animations and ties the effect's depth to its height. Start
 * caches the first three children's Animators; each frame Update schedules enabling them at 0, 0.4
 * and 0.8 seconds, and destroys the object once PlayableChar.FuryLaunched is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FuryEffects : MonoBehaviour {
	private Animator[] anims;

	// Use this for initialization
	void Start () {
		anims = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			anims[i] = transform.GetChild(i).GetComponent<Animator>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		StartCoroutine(StartAnim(0, 0.0f));
		StartCoroutine(StartAnim(1, 0.4f));
		StartCoroutine(StartAnim(2, 0.8f));

		if (PlayableChar.FuryLaunched == null)
		{
			Destroy(gameObject);
		}
	}

	private void LateUpdate()
	{
		// Z takes the y value so that objects higher on screen sit further back; with
		// cameraEnPente set the camera's y is subtracted, so y 3 with camera y 1 gives z 2.
		Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.y);

		if (Camera.main.GetComponent<CameraMoves>().cameraEnPente)
		{
			vec.z -= Camera.main.transform.position.y;
		}

		transform.position = vec;
	}

	private IEnumerator StartAnim(int index, float delay)
	{
		yield return new WaitForSeconds(delay);
		anims[index].enabled = true;
	}
}
