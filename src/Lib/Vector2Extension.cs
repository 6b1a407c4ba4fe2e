/*
 * An extension method that rotates a Vector2 counterclockwise about the origin by the given number
 * of degrees.
 */
namespace Lib
{
	using UnityEngine;

	public static class Vector2Extension
	{
		public static Vector2 Rotate(this Vector2 v, float degrees)
		{
			float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
			float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

			// The original x is saved because the new y must be computed from it, not from the x
			// that was just overwritten.
			float tx = v.x;
			v.x = (cos * tx) - (sin * v.y);
			v.y = (sin * tx) + (cos * v.y);

			return v;
		}
	}
}
