/*
 * Ties height to horizontal travel: y becomes the start y plus the x offset times scrollPerUnit.
 * At the default 0.1, moving 10 units right raises the object by 1, and moving left lowers it.
 */
using UnityEngine;

public class SlightlyScrollDown : MonoBehaviour
{
	public float scrollPerUnit = 0.1f;

	private float defaultX;

	private float defaultY;

	private void Start()
	{
		this.defaultX = base.transform.position.x;
		this.defaultY = base.transform.position.y;
	}

	private void Update()
	{
		float num = base.transform.position.x - this.defaultX;
		float y = this.defaultY + num * this.scrollPerUnit;
		base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
	}
}
