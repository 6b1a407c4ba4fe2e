/*
 * Counts x down by the frame time and destroys its GameObject on the first frame that x is below
 * zero, which is about 1 s by default.
 */
using System;
using UnityEngine;

public class DestroyAfterX : MonoBehaviour
{
	public float x = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.x >= 0f)
		{
			this.x -= Time.deltaTime;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
