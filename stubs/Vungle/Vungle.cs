// Stand-in for the Vungle SDK: reports an ad playable after init, plays it and reports it watched to the end after a second of game time; no network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
		Debug.Log("Vungle.init: " + androidAppId);
		AdRunner.Run(Cached());
	}

	[RuntimeInitializeOnLoadMethod]
	static void StartFresh()
	{
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
		adPlayableEvent = null;
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		Debug.Log("Vungle.playAdWithOptions");
		if (onAdStartedEvent != null)
		{
			onAdStartedEvent();
		}
		AdRunner.Run(Finish());
	}

	static IEnumerator Cached()
	{
		yield return null;
		if (adPlayableEvent != null)
		{
			adPlayableEvent(true);
		}
	}

	static IEnumerator Finish()
	{
		yield return new WaitForSeconds(1f);
		if (onAdFinishedEvent != null)
		{
			onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true });
		}
	}
}

// Runs the ad stand-ins' coroutines (Vungle, Chartboost, AdMob, Unity Ads) on one kept object.
class AdRunner : MonoBehaviour
{
	static AdRunner runner;

	public static void Run(IEnumerator routine)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("AdRunner");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<AdRunner>();
		}
		runner.StartCoroutine(routine);
	}
}
