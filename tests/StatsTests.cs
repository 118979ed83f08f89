// Jobs J13 (stats) and J14 (achievements), played from the map after two days played.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StatsTests
{
	// Plays the first day with one drink served and a second day ended at once, then goes to the map.
	static void ToMapAfterTwoDays()
	{
		DayTests.ToFirstDay();
		Play.Do("wait 9");
		DayTests.ServeTheRedOrder();
		RuleKit.EndDay();
		Play.Do("tap EvalFrame/Continue");
		RuleKit.Until(() => RuleKit.IsShown("GAMEFRAME"));
		RuleKit.EndDay();
		Play.Do("tap EvalFrame/Shop", "wait 6");
	}

	static string[] Texts(string path)
	{
		return Play.Find(path).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	[Fact]
	public void StatsListVenueAndGraphsOfTheDaysPlayed()
	{
		ToMapAfterTwoDays();
		Play.Do("tap MapFrame/Statistics", "wait 2");
		Assert.Equal("Starluck", Play.Text("Panel/Venue/Label"));
		Assert.Equal("Daily Coins Earned", Play.Text("Panel/DailyTitle"));
		Assert.Equal(new[] { "17", "Day 1", "10", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());
		string rows = string.Join("|", Texts("Panel/Scroll/Content"));
		Assert.Contains("Days Completed|2", rows);
		Assert.Contains("Customers Served|1", rows);
		Assert.Contains("Coins Earned|27", rows);

		Play.Do("tap Panel/Goods", "wait 1");
		Assert.Equal("Daily Goods Sold", Play.Text("Panel/DailyTitle"));
		Assert.Equal(new[] { "1", "Day 1", "0", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());

		Play.Find("Panel/Venue").GetComponent<Dropdown>().value = 0;
		Play.Do("wait 1");
		Assert.Equal("All Statistics", Play.Text("Panel/Venue/Label"));
		Assert.Equal("Daily Coins Earned", Play.Text("Panel/DailyTitle"));
		Assert.Equal(new[] { "17", "Day 1", "10", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());

		Play.Do("tap StatsFrame/Done", "wait 2");
		Assert.True(Play.Find("MapFrame/Statistics").activeInHierarchy);
	}

	// Taps the first button whose line in `show` ends with the given text.
	static void TapFirst(string text)
	{
		string line = Program.Show().Split('\n').First(l => l.EndsWith("[button] \"" + text + "\""));
		Play.Do("tap " + line.Substring(0, line.IndexOf('.')));
	}

	static int ClaimButtons()
	{
		return Program.Show().Split('\n').Count(l => l.EndsWith("[button] \"Claim\""));
	}

	[Fact]
	public void AchievementsShowProgressAndClaimOnce()
	{
		ToMapAfterTwoDays();
		Assert.Equal("2", Play.Text("MapFrame/Achievements/Badge"));
		Play.Do("tap MapFrame/Achievements", "wait 2");
		AchievementsItem[] rows = Play.Find("AchievementsFrame/Panel/Scroll/Content").GetComponentsInChildren<AchievementsItem>();
		Assert.Equal(new[] { "Open for Business", "Regular", "Crowd Pleaser", "Money Maker" }, rows.Select(r => r.transform.Find("Name").GetComponent<Text>().text));
		Assert.Equal(0.02f, rows[2].transform.Find("Progress/Fill").GetComponent<Image>().fillAmount, 3);
		Assert.Equal(2, ClaimButtons());

		TapFirst("Claim");
		Play.Do("wait 3");
		Assert.Equal(0f, UnityEngine.Object.FindObjectsOfType<CurrencyItem>().Max(c => c.transform.localScale.x));
		Play.Do("wait 2");
		Assert.Equal(127f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(PlayerData.Instance.CurrentCoinsString, Play.Text("CoinFrame/Coins"));
		Assert.Equal(1, ClaimButtons());
		TapFirst("Claim");
		Play.Do("wait 5");
		Assert.Equal("5", Play.Text("CoinFrame/Rubies"));
		Assert.Equal(0, ClaimButtons());
		double daysTwo = 0;
		Social.LoadAchievements(list => daysTwo = list.First(a => a.id == "ach_days_2").percentCompleted);
		Assert.Equal(100.0, daysTwo);

		Play.Do("tap AchievementsFrame/Done", "wait 2");
		Assert.False(Play.Find("MapFrame/Achievements").transform.Find("Badge").gameObject.activeSelf);
		Play.Boot(true);
		Assert.Equal(127f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(5, PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY"));
		Assert.Equal(1, PlayerData.Instance.LevelForKey("ACH_FIRST_DAY"));
	}
}
