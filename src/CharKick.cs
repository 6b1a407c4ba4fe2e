/*
 * Disables the attached kick collider at start; nothing here re-enables it.
 */
using UnityEngine;

public class CharKick : MonoBehaviour
{
	private Collider2D kickCollider;

	private void Start()
	{
		this.kickCollider = base.GetComponent<Collider2D>();
		this.kickCollider.enabled = false;
	}

	private void Update()
	{
	}
}
