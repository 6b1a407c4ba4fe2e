/*
 * Keeps this trigger's local height equal to that of its parent's animator child, so it follows
 * the character through jumps.
 */
using UnityEngine;

public class SmallBodyTrigger : MonoBehaviour
{
	private Character playableChar;

	void Start()
	{
		playableChar = GameObject.Find(transform.parent.name + "/animator").GetComponent<Character>();
	}

	void Update()
	{
		if (!playableChar) return;
		transform.localPosition = new Vector3(transform.localPosition.x, playableChar.transform.localPosition.y, transform.localPosition.z);
	}
}
