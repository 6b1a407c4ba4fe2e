/*
 * Shared static tuning values for the camera and character limits, plus helpers that read the
 * visible width of the main camera and the width of the main_bg sprite.
 */
namespace Lib
{
	using UnityEngine;

	public static class Config
	{
		public static bool allowGoingBack = false;

		public static float limitCharScreenRatio = 0.7f;
		public static float limitCameraRight = 7.94f;
		public static float limitCameraLeft = 0.1f;

		/// <summary>
		/// This is half the visible width in world units (aspect times orthographic size), and 0
		/// when there is no main camera.
		/// </summary>
		public static float cameraWidth { get { return Camera.main != null ? Camera.main.aspect * Camera.main.orthographicSize : 0; } }

		public static float main_bgWidth(Animator animator)
		{
			return GameObject.Find("main_bg").GetComponent<SpriteRenderer>().bounds.size.x;
		}

		public static float speed = 60;
	}
}
