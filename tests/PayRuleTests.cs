// Rules of pay: satisfaction rating, tip value, a tip left at closing, the end-of-day daily tasks, emblem bonus and boost.
using Xunit;

/// <summary>
/// Pay rules are checked both on a bare CustomerData and through whole days reached with RuleKit.
/// </summary>
public class PayRuleTests
{
	[Theory]
	[InlineData(6.1f, 1)]
	[InlineData(6f, 0)]
	public void SatisfactionIsTheHighestRatingWhosePatienceShareIsPassed(float patience, int rating)
	{
		// The patience share is patience divided by maxPatience 40. 6.1 / 40 = 0.1525 passes the
		// 0.15 threshold for rating 1, while 6 / 40 = 0.15 exactly stays at rating 0.
		CustomerData data = new CustomerData { maxPatience = 40, satisfactionRating = new UpgradeString("0/0.15/0.3/0.5/0.7/0.85") };
		Assert.Equal(rating, data.SatisfactionRatingForPatience(patience));
	}

	[Fact]
	public void ATipIsTheRatingsTipValuePlusTheVenueTipBonus()
	{
		// TIP_VENUE0 is set to 3 before the day starts. Serving the red order and tapping the tip
		// must show 8 coins.
		RuleKit.ToDay(1, save => save.SetKeyValue("TIP_VENUE0", 3));
		RuleKit.PresetCustomer("0|1|1|");
		Play.Do("drag CupArea Red/Dispenser", "wait 5", "drag Slot0/MixingCup Cup0/ServingCup", "wait 5", "tap Tip", "wait 3");
		Assert.Equal("8", Play.Text("CoinPanel/Coins"));
	}

	[Fact]
	public void ADayWithNobodyServedPaysTheTwoEmblemsItEarnedAndKeepsSatisfactionANumber()
	{
		RuleKit.ToDay(1);
		// Ending a day with nobody served pays 20 coins and 2 emblems and moves VENUE0_DAYS from 1
		// to 2. Both satisfaction stats must read 0 with no customers.
		RuleKit.EndDay();
		Assert.Equal(20f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(2, PlayerData.Instance.LevelForKey("VENUE0_STATS_EMBLEMS_EARNED"));
		Assert.Equal(2, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));
		Assert.Equal(0f, PlayerData.Instance.FloatForKey("STATS_TOTAL_SATISFACTION"));
		Assert.Equal(0f, PlayerData.Instance.FloatForKey("VENUE0_STATS_AVERAGE_SATISFACTION"));
	}

	[Fact]
	public void ABoostDoublesTheDaysPayoutAndIsUsedUp()
	{
		RuleKit.ToDay(1, save => save.SetKeyValue("VENUE0_BOOSTS_LEFT", 1));
		RuleKit.EndDay();
		// One boost doubles the 20 to 40 and is used up. The next day, without a boost, adds
		// another 20 for 60.
		Assert.Equal(40f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(0, PlayerData.Instance.LevelForKey("VENUE0_BOOSTS_LEFT"));

		Play.Do("tap EvalFrame/Continue");
		RuleKit.Until(() => RuleKit.IsShown("GAMEFRAME"));
		// Waits the same 1.5 seconds that ToDay runs to reach the day's start.
		Play.Do("wait 1.5");
		RuleKit.EndDay();
		Assert.Equal(60f, PlayerData.Instance.CurrentCoins);
	}

	[Fact]
	public void ATipLeftOnTheCounterAtClosingIsPaidBeforeTheEvaluation()
	{
		RuleKit.ToDay(1);
		RuleKit.PresetCustomer("0|1|1|");
		// The drink is served but the tip is not tapped before closing. The evaluation must still
		// show earnings of 2 and a nonzero tip value.
		Play.Do("drag CupArea Red/Dispenser", "wait 5", "drag Slot0/MixingCup Cup0/ServingCup");
		RuleKit.EndDay();
		Assert.Equal("2", Play.Text("EvalFrame/Earnings/Value"));
		Assert.NotEqual("0", Play.Text("EvalFrame/Tips/Value"));
	}
}
