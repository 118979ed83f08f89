// Rules of the store side: an unknown pack, shop totals after thumbnails load, a preview with nothing to load, decimals under a comma locale, the Facebook connect reward paid once and an invited friend's, the upgrades badge, star ratings, a paid pack.
using System.Globalization;
using System.Linq;
using Inutil;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreRuleTests
{
	static void TapText(string text)
	{
		string line = Program.Show().Split('\n').Last(l => l.EndsWith("[button] \"" + text + "\""));
		Play.Do("tap " + line.Substring(0, line.IndexOf('.')));
	}

	[Fact]
	public void APurchaseOfAnUnknownPackShowsAnError()
	{
		Play.Boot();
		Singleton<Purchaser>.Instance.PurchaseInApp("no_such_pack");
		Engine.Run(2f);
		Assert.Equal("Reason: This item is not available.", Play.Text("PurchaseFrame/Body"));
	}

	// The thumbnail callback reloads the rows; here every bundle asset is a placeholder, so it is called as the callback does.
	[Fact]
	public void ReloadedThumbnailsKeepTheTotalsSoTheExactBalanceBuysAGroupAndASingleItem()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 1);
		PlayerData.Instance.EarnCoins(200);
		Play.Do("tap Play", "wait 6", "tap Upgrades", "wait 4");
		ShopUpgradePanel panel = Object.FindObjectOfType<ShopUpgradePanel>();
		Assert.Equal("Red Dispenser", Play.Text("Detail/Title"));
		panel.ReloadThumbs(panel.itemGroup);
		Play.Do("tap Detail/Buy", "wait 2");
		Assert.Equal(2, PlayerData.Instance.LevelForKey("RED_DISP_LEVEL"));

		PlayerData.Instance.EarnCoins(200);
		TapText("Table");
		Assert.Equal("200", Play.Text("Detail/PriceSmall/CoinPrice"));
		panel.ReloadThumbs(panel.itemGroup);
		Play.Do("tap Detail/Buy", "wait 2");
		Assert.Equal(2, PlayerData.Instance.LevelForKey("TABLE_LEVEL"));
		Assert.Equal(0f, PlayerData.Instance.CurrentCoins);
	}

	// A save from before the table level reads it as 0: the preview then has nothing to load.
	[Fact]
	public void APreviewWithNothingToLoadStopsItsIndicator()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 1);
		PlayerData.Instance.SetKeyValue("TABLE_LEVEL", 0);
		Play.Do("tap Play", "wait 6", "tap Upgrades", "wait 4");
		TapText("Table");
		Play.Do("wait 1");
		Assert.Equal("Table", Play.Text("Detail/Title"));
		Assert.Throws<System.ArgumentException>(() => Play.Find("Detail/Preview/Loading"));
	}

	// A device whose locale writes decimal commas still reads the data's decimal points.
	[Fact]
	public void RatingsReadDecimalPointsUnderACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Play.Boot();
			PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 1);
			Play.Do("tap Play", "wait 6", "tap Upgrades", "wait 4", "tap Switch", "wait 4");
			TapText("Starluck: bigger tips");
			Play.Do("wait 1");
			Assert.Equal(0.25f, Play.Find("Detail/Ratings/ShopRatingRow/Next").GetComponent<Image>().fillAmount);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ConnectingToFacebookPaysTheOfferOnceAndAnInvitedFriendOnResume()
	{
		Play.Boot();
		Play.Do("tap Play", "wait 5", "tap Next", "wait 5", "tap CoinIcon", "wait 1", "tap Free", "wait 1");
		TapText("Connect to Facebook");
		Play.Do("wait 1");
		Assert.Equal("FB Connected! Here are your coins!", Play.Text("EarningModal/Description"));
		Assert.Equal(1000f, PlayerData.Instance.CurrentCoins);

		Play.Do("tap EarningModal/Confirm", "wait 3");
		TapText("Invite friends");
		Play.Do("tap EarningModal/Confirm", "wait 1", "pause", "resume", "wait 1");
		Assert.Equal(1010f, PlayerData.Instance.CurrentCoins);

		Play.Do("tap OffersFrame/Back", "wait 1", "tap InAppFrame/Back", "wait 1", "tap MapFrame/Facebook", "wait 1",
			"tap FacebookFrame/Login", "wait 1", "tap FacebookFrame/Back", "wait 1", "tap CoinIcon", "wait 1", "tap Free", "wait 1");
		TapText("Connect to Facebook");
		Play.Do("wait 1");
		Assert.Equal("You have already claimed this offer!", Play.Text("EarningModal/Description"));
		Assert.Equal(1010f, PlayerData.Instance.CurrentCoins);
	}

	[Fact]
	public void AnimatedRatingsFillTheFullStarsAndThenThePartStarAfterThem()
	{
		Play.Boot();
		GameObject row = Object.Instantiate(Resources.Load<GameObject>("ShopRatingRow"));
		row.GetComponent<RatingPanel>().AnimateRating(0.5f, 1, 0.1f);
		Engine.Run(1f);
		Assert.Equal(1f, row.transform.Find("Current").GetComponent<Image>().fillAmount);
		Assert.Equal(0.5f, row.transform.Find("Next").GetComponent<Image>().fillAmount);

		GameObject empty = Object.Instantiate(Resources.Load<GameObject>("ShopRatingRow"));
		empty.GetComponent<RatingPanel>().AnimateRating(0.25f, 0, 0.1f);
		Engine.Run(1f);
		Assert.Equal(0.25f, empty.transform.Find("Current").GetComponent<Image>().fillAmount);
	}

	// Only this test's own call makes the billing stand-in answer paid.
	[Fact]
	public void APaidPackIsGrantedAndReportedToAnalytics()
	{
		Play.Boot();
		StandardPurchasingModule.TestAnswerPaid = true;
		try {
			Singleton<Purchaser>.Instance.PurchaseInApp("gems_small");
			Engine.Run(2f);
		} finally {
			StandardPurchasingModule.TestAnswerPaid = false;
		}
		Assert.True(PlayerData.Instance.CurrentRubies > 0);
		Assert.Equal(1, PlayerData.Instance.LevelForKey("FIRST_PURCHASE"));
	}

	[Fact]
	public void TheUpgradesBadgeIsCountedAfterTheShopIsLeftQuickly()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 1);
		PlayerData.Instance.EarnCoins(1000);
		Play.Do("tap Play", "wait 6", "tap Upgrades", "tap ShopFrame/Back", "tap Upgrades", "tap ShopFrame/Back", "wait 8");
		Assert.Equal("20", Play.Text("MapFrame/Upgrades/Badge"));
	}
}
