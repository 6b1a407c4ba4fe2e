/*
 * Each frame, sets the object's local height to its starting value plus the camera's local height,
 * so it follows vertical camera motion. It is frozen only while paused.
 */
using UnityEngine;

public class ScrollVertical2 : MonoBehaviour
{
	private float defaultLocalPosY;

	private void Start()
	{
		this.defaultLocalPosY = base.transform.localPosition.y;
	}

	private void Update()
	{
		if (EnemiesToPlayersLinker.GamePaused)
		{
			return;
		}
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.defaultLocalPosY + Camera.main.transform.localPosition.y, base.transform.localPosition.z);
	}
}
