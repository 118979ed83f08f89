using System.Collections.Generic;

namespace Lanretor.Touch
{
	/// <summary>
	/// The global touch gate: touches on or off, and the categories allowed (all while none is named).
	/// </summary>
	public static class TouchManager
	{
		private static bool allowTouches = true;
		private static HashSet<string> categories = new HashSet<string>();

		[UnityEngine.RuntimeInitializeOnLoadMethod]
		static void StartFresh()
		{
			allowTouches = true;
			categories.Clear();
		}

		public static bool AllowTouches
		{
			get { return allowTouches; }
		}

		public static void SetTouchEnabled(bool enabled)
		{
			allowTouches = enabled;
		}

		public static void ClearCategories()
		{
			categories.Clear();
		}

		public static void AddEnabledCategory(string category)
		{
			categories.Add(category);
		}

		public static bool AllowCategoryTouch(string category)
		{
			return categories.Count == 0 || categories.Contains(category);
		}
	}
}
