using System;
using System.Collections.Generic;

using UnityEngine.Analytics;

using Inutil;
using UnityEngine;
using UnityEngine.Advertisements;
#if UNITY_5
using UnityEngine.SceneManagement;
#endif
using UnityEngine.Purchasing;

public class AnalyticsManager : Inutil.Singleton<AnalyticsManager>
{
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

	public static void SetGender(System.Object genderValue)
	{
		string gender = genderValue.ToString();
		if (gender == "male") {
			Analytics.SetUserGender(Gender.Male);
		} else if (gender == "female") {
			Analytics.SetUserGender(Gender.Female);
		} else {
			Analytics.SetUserGender(Gender.Unknown);
		}
	}

	public static void SetAge(string age)
	{
	}

	public static void DidPurchase(string productID)
	{
		if (PlayerData.Instance.LevelForKey ("FIRST_PURCHASE") <= 0) {
			PlayerData.Instance.SetKeyValue ("FIRST_PURCHASE", 1);
			Analytics.CustomEvent("FirstInappPurchase", new Dictionary<string, object>() { { "productID", productID } } 	);
			Analytics.CustomEvent("FirstInappPurchaseProgress", CurrentProgress (productID));
			Analytics.CustomEvent("PayingUser", new Dictionary<string, object>());
		}

		Analytics.CustomEvent("InappPurchase", new Dictionary<string, object>() { { "key", productID } });
		Analytics.CustomEvent("InappPurchaseProgress", CurrentProgress (productID));


	}

	public static Dictionary<string, object> CurrentProgress(string productID)
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		dict.Add ("productID", productID);

		int venuesUnlocked = PlayerData.Instance.LevelForKey ("VENUES_UNLOCKED");
		int daysUnlocked = 0;
		for (int i = 0; i < venuesUnlocked; ++i) {
			int daysUnlockedForVenue = PlayerData.Instance.LevelForKey("VENUE" + i + "_DAYS");
			daysUnlocked += daysUnlockedForVenue;
			dict.Add ("VENUE" + i + "_DAYS", daysUnlockedForVenue);
		}

		dict.Add ("TOTAL_DAYS", daysUnlocked);

		return dict;
	}
}
