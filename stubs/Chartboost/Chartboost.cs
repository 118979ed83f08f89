// Stand-in for the Chartboost SDK: an interstitial is always ready and is closed after a second of game time; no network.
using System;
using System.Collections;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal
	}

	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

		string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		/// <summary>
		/// Handlers are dropped here, so load failures are never reported, unlike the Chartboost
		/// SDK, which raises this event.
		/// </summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial { add { } remove { } }
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;

		public static bool hasInterstitial(CBLocation location)
		{
			return true;
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost.showInterstitial: " + location);
			AdRunner.Run(Close(location));
		}

		static IEnumerator Close(CBLocation location)
		{
			yield return new WaitForSeconds(1f);
			if (didCloseInterstitial != null)
			{
				didCloseInterstitial(location);
			}
			if (didDismissInterstitial != null)
			{
				didDismissInterstitial(location);
			}
		}
	}
}
