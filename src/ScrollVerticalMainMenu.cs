/*
 * While scrollOn is set, lowers the object's local height by scrollSpeedY per second, with no
 * stopping point.
 */
using UnityEngine;

public class ScrollVerticalMainMenu : MonoBehaviour
{
	public bool scrollOn;

	public float scrollSpeedY = 0.1f;

	private float defaultY;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.scrollOn)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y - this.scrollSpeedY * Time.deltaTime, base.transform.localPosition.z);
		}
	}
}
