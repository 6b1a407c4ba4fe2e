/*
 * Static 2D geometry helpers: one rotates a point about a center, the other gives the camera's
 * visible area as a world-space rectangle.
 */
namespace Lib
{
	using UnityEngine;

	public class Coordonates
	{
		//Pour faire tourner un point autours d'un axe
		public static Vector2 RotatePoint(Vector2 centerPoint, Vector2 pointToRotate, float angleInDegrees)
		{
			float angleInRadians = angleInDegrees * (Mathf.PI / 180);
			float cosTheta = Mathf.Cos(angleInRadians);
			float sinTheta = Mathf.Sin(angleInRadians);
			// The point is shifted so the center becomes the origin, rotated counterclockwise,
			// then shifted back; e.g. rotating (2,1) by 90° about (1,1) gives about (1,2).
			return new Vector2(cosTheta * (pointToRotate.x - centerPoint.x) - sinTheta * (pointToRotate.y - centerPoint.y) + centerPoint.x, sinTheta * (pointToRotate.x - centerPoint.x) + cosTheta * (pointToRotate.y - centerPoint.y) + centerPoint.y);
		}

		public static Rect ScreenRectWithWorldCoordinates(Camera camera)
		{
			// The screen's pixel corners (0,0) and (width,height) are mapped to world space, and
			// the rect's size is their difference.
			Vector2 bottomLeft = camera.ScreenToWorldPoint(Vector2.zero);
			Vector2 topRight = camera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
			return new Rect(bottomLeft, new Vector2(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y));
		}
	}
}
