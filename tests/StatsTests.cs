// Jobs J13 (stats) and J14 (achievements), played from the map on a save that has played two days.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StatsTests
{
	// Writes a finished day as GameManager.EvaluatePlayer does: days, balance, daily strings, stats, achievements, save.
	static void PlayDay(float earnings, int customers)
	{
		int venue = PlayerData.Instance.GetCurrentVenue();
		PlayerData.Instance.IncrementKey("VENUE" + venue + "_DAYS");
		DataTable day = new DataTable();
		day.SetIntForKey("CUSTOMERS_HAPPY_KEY", customers);
		day.SetIntForKey("HUMAN_SERVED_KEY", customers);
		day.SetIntForKey("GOODS_SOLD", customers);
		day.SetIntForKey("DRINKS_SERVED_KEY", customers);
		day.SetIntForKey("TOTAL_EARNINGS", (int)earnings);
		day.SetFloatForKey("SATISFACTION_ON_DAY", 4f);
		day.SetFloatForKey("HUMAN_TOTAL_SATISFACTION_KEY", 4f * customers);
		day.SetFloatForKey("DAY_TIME_KEY", 60f);
		day.SetFloatForKey("SERVE_TIME_KEY", 2.5f);
		PlayerData.Instance.EarnCoins(earnings);
		foreach (string prefix in new[] { "", "VENUE" + venue + "_" }) {
			PlayerData.Instance.AppendUpgradeString(prefix + "STATS_DAILY_COINS", string.Concat(earnings, string.Empty));
			PlayerData.Instance.AppendUpgradeString(prefix + "STATS_DAILY_CUSTOMERS", string.Concat(customers, string.Empty));
			PlayerData.Instance.AppendUpgradeString(prefix + "STATS_DAILY_GOODS", string.Concat(customers, string.Empty));
		}
		StatsTracker.AddToStats(day);
		StatsTracker.ReportAchievements(Resources.Load<AchievementsList>("AchievementsList").GetAchievementsList());
		PlayerManager.Instance.Save();
	}

	static void ToMapAfterTwoDays()
	{
		Play.Boot();
		PlayDay(120.5f, 3);
		PlayDay(90f, 2);
		Play.Do("tap Play", "wait 6");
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
		Assert.Equal(new[] { "120", "Day 1", "90", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());
		string rows = string.Join("|", Texts("Panel/Scroll/Content"));
		Assert.Contains("Days Completed|2", rows);
		Assert.Contains("Customers Served|5", rows);
		Assert.Contains("Coins Earned|210", rows);

		Play.Do("tap Panel/Goods", "wait 1");
		Assert.Equal("Daily Goods Sold", Play.Text("Panel/DailyTitle"));
		Assert.Equal(new[] { "3", "Day 1", "2", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());

		Play.Find("Panel/Venue").GetComponent<Dropdown>().value = 0;
		Play.Do("wait 1");
		Assert.Equal("All Statistics", Play.Text("Panel/Venue/Label"));
		Assert.Equal("Daily Coins Earned", Play.Text("Panel/DailyTitle"));
		Assert.Equal(new[] { "120", "Day 1", "90", "2" }, Texts("Panel/Graph").Where(t => t != "").ToArray());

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
		Assert.Equal(0.1f, rows[2].transform.Find("Progress/Fill").GetComponent<Image>().fillAmount, 3);
		Assert.Equal(2, ClaimButtons());

		TapFirst("Claim");
		Play.Do("wait 5");
		Assert.Equal(310.5f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(PlayerData.Instance.CurrentCoinsString, Play.Text("CoinFrame/Coins"));
		Assert.Equal(1, ClaimButtons());
		TapFirst("Claim");
		Play.Do("wait 5");
		Assert.Equal("5", Play.Text("CoinFrame/Rubies"));
		Assert.Equal(0, ClaimButtons());
		Social.LoadAchievements(list => Assert.Equal(100.0, list.First(a => a.id == "ach_days_2").percentCompleted));

		Play.Do("tap AchievementsFrame/Done", "wait 2");
		Assert.False(Play.Find("MapFrame/Achievements").transform.Find("Badge").gameObject.activeSelf);
		Play.Boot(true);
		Assert.Equal(310.5f, PlayerData.Instance.CurrentCoins);
		Assert.Equal(5, PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY"));
		Assert.Equal(1, PlayerData.Instance.LevelForKey("ACH_FIRST_DAY"));
	}
}
