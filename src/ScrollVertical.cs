/*
 * Each frame, sets the object's local height to its starting value minus the camera's local
 * height, so it moves against vertical camera motion. It is frozen while paused or during fury.
 */
using UnityEngine;

public class ScrollVertical : MonoBehaviour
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
		if (PlayableChar.FuryLaunched)
		{
			return;
		}
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.defaultLocalPosY - Camera.main.transform.localPosition.y, base.transform.localPosition.z);
	}
}
