// Stand-in for UnityEngine.Advertisements (Unity Ads): an ad is always ready and reports itself watched to the end after a second.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady()
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement.Show " + placementId);
			AdRunner.Run(Play(showOptions));
		}

		static IEnumerator Play(ShowOptions options)
		{
			yield return new WaitForSecondsRealtime(1f);
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
