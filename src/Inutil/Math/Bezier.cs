/*
 * Evaluates a cubic Bezier curve, for a float or a Vector3, at parameter t from four control
 * points.
 */
using UnityEngine;

namespace Inutil.Math
{
	/// <summary>
	/// Cubic Bezier curves for easing values and paths.
	/// </summary>
	public static class Bezier
	{
		public static float CubicBezier(float p0, float p1, float p2, float p3, float t)
		{
			float u = 1 - t;
			// With u = 1 - t the weights sum to 1; for example, t = 0.5 gives (p0 + 3p1 + 3p2 +
			// p3) / 8.
			return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
		}

		public static Vector3 CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float u = 1 - t;
			return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
		}
	}
}
