/*
 * After the other updates each frame, sets the camera's height to its x times ratioXY; at the
 * default 0.095, moving 10 units right raises it by 0.95.
 */
using UnityEngine;

public class NiveauEnPente : MonoBehaviour
{
	public float ratioXY = 0.095f;

	private void LateUpdate()
	{
		Vector3 position = Camera.main.transform.position;
		Camera.main.transform.position = new Vector3(position.x, position.x * this.ratioXY, position.z);
	}
}
