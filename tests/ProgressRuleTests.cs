// Rules of progress: unlock conditions, lifetime stats and the fastest serve, venue goals, achievement reports, gems spent on a boost, save upgrade.
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Unlock lists, stats and achievements are called directly on a booted save; the gem boost and the
/// save upgrade go through the UI and a restart.
/// </summary>
public class ProgressRuleTests
{
	static UnlockCondition Rule(string key, int level, string guard, ConditionPair unlock)
	{
		// Each rule fires its one unlock when `key` meets `level`, guarded by the `isUnlockedKey`
		// save key.
		return new UnlockCondition { conditionPair = new ConditionPair { key = key, level = level }, isUnlockedKey = guard, unlocks = new[] { unlock } };
	}

	[Fact]
	public void GuardedUnlocksFireOnceFromTheLevelOnAndUnguardedOnesOnlyAtIt()
	{
		Play.Boot();
		UnlockList list = ScriptableObject.CreateInstance<UnlockList>();
		// RuleKit.Set writes the list's `unlocks` field through reflection, walking up base types
		// until it finds the field.
		RuleKit.Set(list, "unlocks", new[] {
			Rule("VENUE0_DAYS", 5, "CUPS_GIVEN", new ConditionPair { key = "CUPS_GIVEN", level = 1 }),
			Rule("VENUE0_DAYS", 5, "BONUS_GIVEN", new ConditionPair { key = "BONUS", level = 2, type = UnlockType.Increase }),
			Rule("VENUE0_DAYS", 6, "", new ConditionPair { key = "HAT", level = 3 }) });
		PlayerData save = PlayerData.Instance;
		// BONUS starts at 1, so the Increase unlock of 2 should bring it to 3.
		save.SetKeyValue("BONUS", 1);

		save.SetKeyValue("VENUE0_DAYS", 4);
		// At 4 days, below 5, nothing fires. At 7, both guarded rules fire, setting CUPS_GIVEN to
		// 1 and BONUS to 1 + 2 = 3. The unguarded rule at level 6 does not fire at 7.
		Assert.False(list.CheckUnlocks());
		save.SetKeyValue("VENUE0_DAYS", 7);
		Assert.True(list.CheckUnlocks());
		Assert.Equal(1, save.LevelForKey("CUPS_GIVEN"));
		Assert.Equal(3, save.LevelForKey("BONUS"));
		Assert.Equal(0, save.LevelForKey("HAT"));

		// Once BONUS_GIVEN is set, the Increase no longer fires and BONUS stays 3. CUPS_GIVEN
		// guards its own unlock, so it has already stopped firing too.
		save.SetKeyValue("BONUS_GIVEN", 1);
		Assert.False(list.CheckUnlocks());
		Assert.Equal(3, save.LevelForKey("BONUS"));
		// Exactly 6 days fires the unguarded rule and sets HAT to 3.
		save.SetKeyValue("VENUE0_DAYS", 6);
		Assert.True(list.CheckUnlocks());
		Assert.Equal(3, save.LevelForKey("HAT"));
	}

	/// <summary>
	/// Builds one day's table. Each happy customer counts as an orc served with 4 satisfaction and
	/// as one colour-6 sale. One human is served with 5 satisfaction, one colour-1 drink is sold,
	/// and DAILY_TASK_1 up to `tasks` are set to 1.
	/// </summary>
	static DataTable Day(int happy, int angry, float satisfaction, int tasks)
	{
		DataTable day = new DataTable();
		day.SetIntForKey("CUSTOMERS_HAPPY_KEY", happy);
		day.SetIntForKey("CUSTOMERS_ANGRY_KEY", angry);
		day.SetFloatForKey("SATISFACTION_ON_DAY", satisfaction);
		day.SetIntForKey("ORC_SERVED_KEY", happy);
		day.SetFloatForKey("ORC_TOTAL_SATISFACTION_KEY", 4f * happy);
		day.SetIntForKey("HUMAN_SERVED_KEY", 1);
		day.SetIntForKey("HUMAN_ANGRY_KEY", angry);
		day.SetFloatForKey("HUMAN_TOTAL_SATISFACTION_KEY", 5f);
		day.SetIntForKey("COLOR6_SOLD_KEY", happy);
		day.SetIntForKey("COLOR1_SOLD_KEY", 1);
		for (int i = 1; i <= tasks; i++)
			day.SetIntForKey("DAILY_TASK_" + i, 1);
		return day;
	}

	[Fact]
	public void DaysAddUpIntoAveragesPreferencesBestSellerTheEmblemStreakAndTheFastestServe()
	{
		Play.Boot();
		PlayerData save = PlayerData.Instance;
		DataTable served = Day(3, 0, 4f, 3);
		served.SetFloatForKey("SERVE_TIME_KEY", 3f);
		StatsTracker.AddToStats(served);
		StatsTracker.AddToStats(Day(2, 2, 1f, 3));
		// Two days give 3 + 2 = 5 served, 0 + 2 = 2 lost and an average of (4 + 1) / 2 = 2.5. Orcs
		// lead with 5 served against 2 humans. Colour 6 leads with 5 sales against 2 and is
		// reported as "Green".
		Assert.Equal(5, save.LevelForKey("STATS_CUSTOMERS_SERVED"));
		Assert.Equal(2, save.LevelForKey("VENUE0_STATS_CUSTOMERS_LOST"));
		Assert.Equal(2.5f, save.FloatForKey("STATS_AVERAGE_SATISFACTION"));
		Assert.Equal("orc", save.GetStringValueForKey("STATS_RACIAL_PREFERENCE"));
		Assert.Equal("Green", save.GetStringValueForKey("VENUE0_STATS_MOST_SOLD_COLOR"));
		// Two days with three tasks each make a streak of 2; a day with two tasks resets it to 0.
		Assert.Equal(2, save.LevelForKey("STATS_ALL_EMBLEMS_STRAIGHT"));
		StatsTracker.AddToStats(Day(0, 1, 0f, 2));
		Assert.Equal(0, save.LevelForKey("STATS_ALL_EMBLEMS_STRAIGHT"));
		// Only the first day set a serve time, and 3 is what is kept.
		Assert.Equal(3f, save.FloatForKey("VENUE0_STATS_FASTEST_SERVE_TIME"));
	}

	[Fact]
	public void AVenueGoalCountsOnceWhenItsConditionIsReachedAndProgressIsCapped()
	{
		Play.Boot();
		PlayerData save = PlayerData.Instance;
		VenueGoal[] goals = {
			new VenueGoal { key = "G_DAYS", conditionKey = "VENUE0_DAYS", amountRequired = 10 },
			new VenueGoal { key = "G_SERVED", conditionKey = "STATS_CUSTOMERS_SERVED", amountRequired = 4 } };
		save.SetKeyValue("VENUE0_DAYS", 5);
		save.SetKeyValue("STATS_CUSTOMERS_SERVED", 8);
		// The days goal is 5 / 10 = 0.5 and the served goal is 8 / 4, capped at 1. Their average
		// is (0.5 + 1) / 2 = 0.75.
		Assert.Equal(0.75f, StatsTracker.GetVenueGoalsProgress(goals));

		// Tracking twice marks G_SERVED once and counts one goal done, not two. G_DAYS stays 0
		// because 5 days is below 10.
		StatsTracker.TrackVenueGoals(new DataTable(), goals);
		StatsTracker.TrackVenueGoals(new DataTable(), goals);
		Assert.Equal(1, save.LevelForKey("G_SERVED"));
		Assert.Equal(0, save.LevelForKey("G_DAYS"));
		Assert.Equal(1, save.LevelForKey("VENUE0_GOALS_DONE"));
	}

	[Fact]
	public void AchievementsReportCappedPercentagesOnlyWithAStoreIdAndCountUnclaimedOnes()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("RULE_WINS", 3);
		AchievementsData[] list = {
			new AchievementsData { key = "RULE_A", storeId = "s", googlePlayId = "rule_a", conditionKey = "RULE_WINS", amountRequired = 2 },
			new AchievementsData { key = "RULE_B", storeId = "s", googlePlayId = "rule_b", conditionKey = "RULE_WINS", amountRequired = 12 },
			new AchievementsData { key = "RULE_C", storeId = "", googlePlayId = "rule_c", conditionKey = "RULE_WINS", amountRequired = 1 } };
		// RULE_WINS is 3. RULE_A needs 2, giving 150% capped to 100. RULE_B needs 12, giving 25%.
		// RULE_C has an empty storeId and is not reported.
		StatsTracker.ReportAchievements(list);
		IAchievement[] reported = null;
		// The assertions read `reported` right after this call, so they rely on the callback
		// having already run.
		Social.LoadAchievements(list => reported = list);
		Assert.Equal(100.0, reported.First(a => a.id == "rule_a").percentCompleted);
		Assert.Equal(25.0, reported.First(a => a.id == "rule_b").percentCompleted);
		Assert.DoesNotContain(reported, a => a.id == "rule_c");

		AchievementsList achievements = ScriptableObject.CreateInstance<AchievementsList>();
		RuleKit.Set(achievements, "achievementsList", list);
		// RULE_A and RULE_C are complete, and RULE_B is not, so 2 are unclaimed. Marking RULE_A
		// leaves 1.
		Assert.Equal(2, achievements.CountUnclaimedAchievements());
		PlayerData.Instance.SetKeyValue("RULE_A", 1);
		Assert.Equal(1, achievements.CountUnclaimedAchievements());
	}

	[Fact]
	public void BoostingWithGemsSpendsTheVenuesSapphiresOrRubies()
	{
		Play.Boot();
		PlayerData.Instance.EarnRubyGems(6);
		PlayerData.Instance.EarnSapphireGems(7);
		// VenuePlus selects the second venue. Its boost costs sapphires: 7 − 5 = 2 remain, and it
		// gets 3 boost days.
		Play.Do("tap MainMenuFrame/VenuePlus", "tap Play", "wait 8", "tap MapVenueLabel/Boost", "wait 2", "tap UseGems", "tap GemsModal/Yes", "wait 2", "tap NotifModal/Ok", "wait 2");
		Assert.Equal("2", Play.Text("CoinFrame/Sapphires"));
		Assert.Equal(3, PlayerData.Instance.LevelForKey("VENUE1_BOOSTS_LEFT"));

		// This takes the first Boost button in the listing, where the earlier lookups take the
		// last; here that is Starluck's.
		string starluck = Program.Show().Split('\n').First(l => l.EndsWith("MapVenueLabel/Boost: [button]"));
		Play.Do("tap " + starluck.Substring(0, starluck.IndexOf('.')), "wait 2", "tap UseGems", "tap GemsModal/Yes", "wait 2");
		// Starluck's boost costs rubies: 6 − 5 = 1 remains, and VENUE0 gets 3 boost days.
		Assert.Equal("1", Play.Text("CoinFrame/Rubies"));
		Assert.Equal(3, PlayerData.Instance.LevelForKey("VENUE0_BOOSTS_LEFT"));
	}

	[Fact]
	public void AnOldSaveGetsTheFurnitureLevelAndVersionTwoWhileANewOneIsKept()
	{
		Play.Boot();
		// A version-1 save with FURNITURE_LEVEL 0 comes back after a restart as version 2 with
		// FURNITURE_LEVEL 1, and TABLE_LEVEL stays 4.
		PlayerData.Instance.SetKeyValue("SAVEFILE_VERSION", 1);
		PlayerData.Instance.SetKeyValue("FURNITURE_LEVEL", 0);
		PlayerData.Instance.SetKeyValue("TABLE_LEVEL", 4);
		PlayerManager.Instance.Save();
		Play.Boot(true);
		Assert.Equal(2, PlayerData.Instance.LevelForKey("SAVEFILE_VERSION"));
		Assert.Equal(1, PlayerData.Instance.LevelForKey("FURNITURE_LEVEL"));
		Assert.Equal(4, PlayerData.Instance.LevelForKey("TABLE_LEVEL"));

		// On a save that is already upgraded, a FURNITURE_LEVEL of 3 survives the restart
		// unchanged.
		PlayerData.Instance.SetKeyValue("FURNITURE_LEVEL", 3);
		PlayerManager.Instance.Save();
		Play.Boot(true);
		Assert.Equal(3, PlayerData.Instance.LevelForKey("FURNITURE_LEVEL"));
	}
}
