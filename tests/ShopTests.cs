// Jobs J10 (shop), J11 (in-app store) and J12 (free offers), played from the start.
using System.Linq;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Reaches the free-offers list through the coin icon on the map.
	/// </summary>
	static void ToMapAndOffers()
	{
		Play.Boot();
		Play.Do("tap Play", "wait 5", "tap Next", "wait 5", "tap CoinIcon", "wait 1", "tap Free", "wait 1");
	}

	// Taps the button whose line in `show` ends with the given text.
	static void TapText(string text)
	{
		// Takes the last listing line for a button with that exact quoted label. The text before
		// the line's first '.' is what the tap command receives.
		string line = Program.Show().Split('\n').Last(l => l.EndsWith("[button] \"" + text + "\""));
		Play.Do("tap " + line.Substring(0, line.IndexOf('.')));
	}

	[Fact]
	public void BuyingAnUpgradeLevelTakesItsPriceRaisesTheLevelAndIsSaved()
	{
		ToMapAndOffers();
		TapText("Follow us on Twitter");
		// The followed offer pays 1,000 coins once it is confirmed.
		Play.Do("pause", "resume", "tap Confirm", "wait 4", "tap OffersFrame/Back", "wait 1", "tap InAppFrame/Back", "wait 1");
		Assert.Equal("1,000", Play.Text("CoinFrame/Coins"));

		Play.Do("tap Upgrades", "wait 4");
		TapText("Red fill rate");
		// The first level of red fill rate costs 50. Buying it leaves 950 coins, and the next
		// level's price shows 150.
		Assert.Equal("50", Play.Text("Detail/PriceSmall/CoinPrice"));
		Play.Do("tap Detail/Buy", "wait 2");
		Assert.Equal("950", Play.Text("CoinFrame/Coins"));
		Assert.Equal("150", Play.Text("Detail/PriceSmall/CoinPrice"));

		TapText("Cold rune");
		// With no gems, buying the rune opens the shortage modal, and GetMore leads to the gem
		// store.
		Play.Do("tap Detail/Buy", "wait 1");
		Assert.Equal("Need more gems", Play.Text("ShopPurchaseModal/Title"));
		Play.Do("tap GetMore", "wait 2");
		Assert.Equal("Get more gems!", Play.Text("InAppFrame/Panel/Title"));

		// After a restart, the fill-rate level is 2, the balance is 950 and the rune is still
		// locked.
		Play.Boot(true);
		Assert.Equal(2, PlayerData.Instance.LevelForKey("RED_DISP_FILLRATE"));
		Assert.Equal(950f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(0, PlayerData.Instance.LevelForKey("COLD_RUNE_UNLOCK_KEY"));
	}

	[Fact]
	public void APackPurchaseAnsweredUnpaidShowsTheErrorAndGrantsNothing()
	{
		Play.Boot();
		Play.Do("tap Play", "wait 5", "tap Next", "wait 5", "tap CoinIcon", "wait 1");
		// The cheapest pack is answered with a declined payment. The error frame shows the reason,
		// no coins are granted, and the pack list is still shown.
		TapText("US$0.99");
		Assert.Equal("Error on purchasing", Play.Text("PurchaseFrame/Title"));
		Assert.Equal("Reason: PaymentDeclined", Play.Text("PurchaseFrame/Body"));

		Play.Do("tap Done", "wait 2");
		Assert.Equal("0", Play.Text("CoinFrame/Coins"));
		Assert.Equal(0f, PlayerData.Instance.CurrentCoins);
		Assert.Contains("InAppItem/Price: [button] \"US$4.99\"", Program.Show());
	}

	[Fact]
	public void TheRewardedVideoPaysFiftyCoins()
	{
		ToMapAndOffers();
		// The video's reward shows after 3 seconds. Confirm adds 50 coins, which must still be
		// there after a restart.
		TapText("Watch a video");
		Play.Do("wait 3");
		Assert.Equal("Ad viewed! Here are your coins!", Play.Text("EarningModal/Description"));

		Play.Do("tap Confirm", "wait 4");
		Assert.Equal("50", Play.Text("CoinFrame/Coins"));

		Play.Boot(true);
		Assert.Equal(50f, PlayerData.Instance.CurrentCoins);
	}
}
