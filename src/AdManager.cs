using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;
using ChartboostSDK;

using Inutil;
using UnityEngine;
using UnityEngine.Advertisements;
#if UNITY_5
using UnityEngine.SceneManagement;
#endif
using UnityEngine.Purchasing;

public class AdManager : Inutil.Singleton<AdManager>
{
	public string vungleAndroidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
	public string vungleAndroidReportID = "YOUR_VUNGLE_ANDROID_APP_ID";
	public string vungleIOSAppID = "YOUR_VUNGLE_IOS_APP_ID"; 
	public string vungleIOSReportID = "YOUR_VUNGLE_IOS_APP_ID"; 

	public string admobAndroidAdUnitID = "YOUR_ADMOB_ANDROID_AD_UNIT_ID";
	public string admobIOSAdUnitID = "YOUR_ADMOB_IOS_AD_UNIT_ID";

	public const int INCENTIVE_ADS_PER_DAY = 10;
	public const int COIN_REWARD_PER_AD = 50;

	public const string INCENTIVE_REMAINING_STRING = "INCENTIVE_REMAINING";
	public const string LAST_DAY_STRING = "LAST_AD_DAY";

	public GameObject adblocker;
	private static bool isVunglePlayable = false;
	
	public bool hideNextAd = false;

	InterstitialAd interstitial;

	static bool adIsPlaying = false;

	static Action<bool> incentiveCallback;

	void Awake ()
	{
		if (Instance != null) {
			if (Instance == this) {
				Initialize ();
			} else {
				// On this case, there is another instance is existed.
				Destroy (gameObject);
			}
		}
	}

	void Initialize ()
	{
	}

	void Start ()
	{
		Debug.Log("AdManager start");
		VungleStart ();
		AdMobStart ();
	}

	void OnEnable()
	{
		ChartboostOnEnable();
	}
	
	void OnDisable()
	{
		ChartboostOnDisable();
	}
	
	void ChartboostOnEnable()
	{
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
	}
	
	void ChartboostOnDisable()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		EnableBlocker(false);
	}
	
	void didDismissInterstitial(CBLocation location)
	{
		EnableBlocker(false);
	}
	
	void didCloseInterstitial(CBLocation location)
	{
		EnableBlocker(false);
	}
	
	void ShowAdMob()
	{
		if (interstitial.IsLoaded()) {
			#if UNITY_EDITOR || UNITY_IOS
			interstitial.Show ();
			#elif UNITY_ANDROID
			Debug.Log("Show Admob loaded yes");
			interstitial.Show ();
			#endif
		} else {
			Debug.Log("Show Admob loaded no");
			Instance.EnableBlocker (false);
		}
	}

	void AdMobStart ()
	{
		RequestNewAd ();
	}

	void RequestNewAd ()
	{
		string id = "";
		#if UNITY_EDITOR || UNITY_IOS
		id = admobIOSAdUnitID;
		#elif UNITY_ANDROID
		id = admobAndroidAdUnitID;
		#endif

		Debug.Log("Admob initialize");
		interstitial = new InterstitialAd (id);
		interstitial.OnAdClosed += AdMobOnAdClose;
		interstitial.OnAdFailedToLoad += AdMobOnAdLoadFail;
		interstitial.OnAdLeavingApplication += AdMobOnAdAppLeave;
		interstitial.OnAdLoaded += AdMobOnAdLoad;
		interstitial.OnAdOpening += AdMobOnAdOpen;

		AdRequest request = new AdRequest.Builder ()
			.Build ();
		
		interstitial.LoadAd (request);
	}

	void AdMobOnAdClose(object obj, EventArgs args)
	{
		EnableBlocker (false);
		RequestNewAd ();
		AudioManager.Instance.UnMute ();
	}

	void AdMobOnAdLoadFail(object obj, EventArgs args)
	{
		EnableBlocker (false);
		AudioManager.Instance.UnMute ();
	}

	void AdMobOnAdAppLeave(object obj, EventArgs args)
	{
	}

	void AdMobOnAdLoad(object obj, EventArgs args)
	{
	}

	void AdMobOnAdOpen(object obj, EventArgs args)
	{
		AudioManager.Instance.Mute ();
	}

	void VungleStart ()
	{
		Vungle.init (vungleAndroidAppID, vungleIOSAppID, string.Empty);
		Vungle.onAdStartedEvent += VungleAdStart;
		Vungle.onAdFinishedEvent += VungleAdFinish;
		Vungle.adPlayableEvent += VungleAdPlayable;
	}

	void VungleAdPlayable(bool adPlayable)
	{
		if (adPlayable == true) {
			isVunglePlayable = true;
		} else {
			isVunglePlayable = false;
		}
	}

	void VungleAdStart ()
	{
		EnableBlocker (true);
		Debug.Log("VUNGLE: AD DID PLAY");
		adIsPlaying = true;
		AudioManager.Instance.Mute ();
	}

	void VungleAdFinish (AdFinishedEventArgs finishEvent)
	{
		Debug.Log ("VUNGLE: AD DONE PLAY" + finishEvent.IsCompletedView);
		if (finishEvent.IsCompletedView) {
			RewardIncentivized ();
		}

		adIsPlaying = false;
		EnableBlocker (false);
		AudioManager.Instance.UnMute ();
	}

	public void ShowUnityAds ()
	{
		if (Advertisement.IsReady ()) {
			Debug.Log("SHOW UNITY ADS");
			adIsPlaying = true;
			EnableBlocker (true);
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", options);
		} else {
			adIsPlaying = false;
			EnableBlocker (false);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		Debug.Log("UNITY AD CALLBACK");
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			RewardIncentivized ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}

		adIsPlaying = false;
		EnableBlocker (false);
	}

	void RewardIncentivized ()
	{
		int remaining = PlayerData.Instance.LevelForKey (INCENTIVE_REMAINING_STRING);
		PlayerData.Instance.SetKeyValue (INCENTIVE_REMAINING_STRING, remaining - 1);

		if (incentiveCallback != null) {
			incentiveCallback (true);
		}
		incentiveCallback = null;
	}

	void UpdateAdsCount()
	{
		if (PlayerData.Instance != null) {
			string lastDay = PlayerData.Instance.GetStringValueForKey (LAST_DAY_STRING);
			DateTime curDay = System.DateTime.Today;
			Debug.Log("UPDATING AD COUNT");
			if (lastDay == string.Empty) {
				Debug.Log("NO DAY");
				PlayerData.Instance.SetStringValueForKey(LAST_DAY_STRING, curDay.ToString());
				PlayerData.Instance.SetKeyValue(INCENTIVE_REMAINING_STRING, INCENTIVE_ADS_PER_DAY);
			} else {
				DateTime lastDate;
				DateTime.TryParse(lastDay, out lastDate);

				Debug.Log("CUR: " + curDay.Date + " LAST: " + lastDate.Date + " DIFF: " + (curDay.Date - lastDate.Date).Days);
				if ((curDay.Date - lastDate.Date).Days > 0) {
					Debug.Log("DAYS GREATER");
					PlayerData.Instance.SetStringValueForKey(LAST_DAY_STRING, curDay.ToString());
					PlayerData.Instance.SetKeyValue(INCENTIVE_REMAINING_STRING, INCENTIVE_ADS_PER_DAY);
				} else {
					Debug.Log("SAME OR LESS DAY");
				}
			}
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
			Vungle.onPause ();
		else {
			Vungle.onResume ();
			UpdateAdsCount();
		}
	}

	public static void RequestInterstitial(string placementTag) {	
		Debug.Log("AdManager requested: Interstitial");
		if (Chartboost.hasInterstitial(CBLocation.HomeScreen)) {
			Debug.Log("AdManager requested: Chartboost");
			Chartboost.showInterstitial(CBLocation.HomeScreen);
		} else {
			Debug.Log("AdManager requested: Admob");
			Instance.ShowAdMob();
		}
	}

	public static void RequestIncentivized (Action<bool> callback)
	{
		if (!adIsPlaying) {
			incentiveCallback = callback;
			if (isVunglePlayable == true) {
				Debug.Log("VUNGLE  AD PLAYING");
				adIsPlaying = true;
				Dictionary<string, object> options = new Dictionary<string, object> ();
				options ["incentivized"] = "YES";
				Instance.EnableBlocker (true);
				Vungle.playAdWithOptions (options);
			} else {
				Debug.Log("UNITY ADS PLAYING");
				Instance.ShowUnityAds();
			}
		}
	}

	public static bool HasIncentivizedAds()
	{
		if (isVunglePlayable == true || Advertisement.IsReady()) {
			return true;
		} else {
			return false;
		}
	}

	public void EnableBlocker (bool isEnabled)
	{
		Debug.Log ("TRIGGER AD BLOCKER: " + isEnabled);
		adblocker.gameObject.SetActive (isEnabled);
	}
}
