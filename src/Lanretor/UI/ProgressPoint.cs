// A marker along a progress bar that is told the bar's progress.
using UnityEngine;

namespace Lanretor.UI
{
	public class ProgressPoint : MonoBehaviour
	{
		public float progress;

		public virtual void SetProgress(float progress)
		{
			this.progress = progress;
		}
	}
}
