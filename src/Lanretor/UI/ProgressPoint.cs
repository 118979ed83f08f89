using UnityEngine;

namespace Lanretor.UI
{
	/// <summary>
	/// A marker along a progress bar that is told the bar's progress.
	/// </summary>
	public class ProgressPoint : MonoBehaviour
	{
		public float progress;

		public virtual void SetProgress(float progress)
		{
			this.progress = progress;
		}
	}
}
