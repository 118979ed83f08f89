// Stand-in for UnityEngine.Random: one seedable System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}

		/// <summary>
		/// Max is never returned here, unlike Unity's inclusive float range.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)random.NextDouble();
		}

		[Obsolete("Use Random.Range instead")]
		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}
	}
}
