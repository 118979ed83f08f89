/*
 * Shows an interstitial ad when the loading animation ends, driven by a stored countdown. When the
 * saved "SHOW_LEVEL_AD" value is zero or below, it requests the ad and sets the value back to 2.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using Lanretor.UI;
using Lanretor.AssetLoader;

public class AdEventCaller : MonoBehaviour {

	void OnEnable ()
	{
		if (EventManager.Instance != null) {
			EventManager.Instance.AddListener<LoadingFinishEnd>(DidFinishAnimation);
		}
	}

	void OnDisable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidFinishAnimation);
		}
	}

	private void DidFinishAnimation(LoadingFinishEnd finishEndData) {

		// This class only resets the value. It never lowers it.
		int shouldShowAd = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD");

		if (shouldShowAd <= 0) {
			AdManager.RequestInterstitial("map_level_ad");
			PlayerData.Instance.SetKeyValue("SHOW_LEVEL_AD", 2);
			// Saving here keeps the reset value across a restart.
			PlayerManager.Instance.Save();
		}
	}

}
