using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.UI
{
	/// <summary>
	/// A bar whose fill image shows a progress from 0 to 1.
	/// </summary>
	public class ProgressBar : MonoBehaviour
	{
		[SerializeField]
		private Image fill;

		public void SetProgress(float progress)
		{
			fill.fillAmount = Mathf.Clamp01(progress);
		}
	}
}
