/*
 * Both coroutines loop once per frame until the duration has passed. MoveObject lerps the local
 * position by the elapsed fraction and snaps to the end point. RotateAroundAxis turns by
 * degreesPerSecond times the frame time, so 90 per second for 2 s turns about 180 degrees, with no
 * final snap.
 */
using System.Collections;
using UnityEngine;

namespace Inutil
{
	/// <summary>
	/// Small reusable coroutines: move a component's object, spin a transform.
	/// </summary>
	public static class Actions
	{
		public static IEnumerator MoveObject(Component target, Vector3 from, Vector3 to, float duration)
		{
			for (float time = 0; time < duration; time += Time.deltaTime)
			{
				target.transform.localPosition = Vector3.Lerp(from, to, time / duration);
				yield return null;
			}
			target.transform.localPosition = to;
		}

		public static IEnumerator RotateAroundAxis(Transform target, Vector3 axis, float degreesPerSecond, float duration)
		{
			for (float time = 0; time < duration; time += Time.deltaTime)
			{
				target.localRotation = target.localRotation * Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime, axis);
				yield return null;
			}
		}
	}
}
