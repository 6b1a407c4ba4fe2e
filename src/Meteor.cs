/*
 * Each frame copies local height into the Animator's "hauteur" parameter and, while "explosion" is
 * set, writes that parameter back to the y position. Destroying this also destroys its parent.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
	[HideInInspector]
	public int attack;
	private Animator anim;

	public Meteor()
	{
		attack = 15;
	}

	private void Start()
	{
		anim = GetComponent<Animator>();
	}

	private void Update()
	{
		anim.SetFloat("hauteur", base.transform.localPosition.y);
		if (anim.GetBool("explosion"))
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, anim.GetFloat("hauteur"), base.transform.localPosition.z);
		}
	}

	private void OnDestroy()
	{
		// Needs a parent object; the whole parent hierarchy goes with it.
		Object.Destroy(base.transform.parent.gameObject);
	}
}
