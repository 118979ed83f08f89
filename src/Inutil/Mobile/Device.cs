using UnityEngine;

namespace Inutil.Mobile
{
	/// <summary>
	/// Sorts a screen size into the nearest known aspect ratio, in either orientation.
	/// </summary>
	public static class Device
	{
		private static readonly float[] ratios = { 4f / 3f, 3f / 2f, 16f / 10f, 16f / 9f };

		public static AspectRatio RatioForSize(float width, float height)
		{
			float ratio = Mathf.Max(width, height) / Mathf.Min(width, height);
			int nearest = 0;
			for (int i = 1; i < ratios.Length; i++)
			{
				if (Mathf.Abs(ratios[i] - ratio) < Mathf.Abs(ratios[nearest] - ratio))
				{
					nearest = i;
				}
			}
			return (AspectRatio)nearest;
		}
	}
}
