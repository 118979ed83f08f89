/*
 * Rolls one finished day's results into persistent player statistics and checks venue goals and
 * achievement progress against them. AddToStats reads per-day counters from a DataTable. It adds
 * each one to a global key in PlayerData and to the same key with the current venue's prefix, then
 * recomputes derived values such as averages, racial preference, most sold color and streaks.
 * Session-scoped running time lives in SessionData, and ResetCurrentTime zeroes it.
 * TrackVenueGoals and TrackUpgradeVenueGoals update venue-specific counters and then mark goals
 * done. GetVenueGoalsProgress and ReportAchievements turn stored counters into progress fractions
 * or percentages.
 */
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// Stateless helper: every member is static and all state is kept in PlayerData and SessionData.
/// </summary>
public class StatsTracker 
{
    //Adds the input values from a day to the player's stats.
    public static void AddToStats(DataTable dayData)
    {
        // With current venue 2 this yields "VENUE2_", so every venue-scoped key such as
        // "VENUE2_STATS_GOODS_SOLD" sits beside its global counterpart.
        string venuePrefix = "VENUE" + PlayerData.Instance.GetCurrentVenue() + "_";
        //Time played
        PlayerData.Instance.IncrementFloat("STATS_TOTAL_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
        PlayerData.Instance.IncrementFloat(venuePrefix + "STATS_TOTAL_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
        // The session total accumulates across days until ResetCurrentTime zeroes it, so the
        // longest-time record below is the largest session total, not the longest single day.
        SessionData.Instance.IncrementFloat("STATS_CURRENT_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
        // Keeps STATS_LONGEST_TIME as a running maximum; it is only overwritten when the current
        // session total exceeds it.
        if (SessionData.Instance.FloatForKey("STATS_CURRENT_TIME") > PlayerData.Instance.FloatForKey("STATS_LONGEST_TIME"))
        {
            PlayerData.Instance.SetFloatValue("STATS_LONGEST_TIME", SessionData.Instance.FloatForKey("STATS_CURRENT_TIME"));
        }
        // The same session accumulation and maximum check, repeated under the venue prefix so each
        // venue keeps its own longest session.
        SessionData.Instance.IncrementFloat(venuePrefix + "STATS_CURRENT_TIME", dayData.FloatForKey("DAY_TIME_KEY"));
        if (SessionData.Instance.FloatForKey(venuePrefix + "STATS_CURRENT_TIME") > PlayerData.Instance.FloatForKey(venuePrefix + "STATS_LONGEST_TIME"))
        {
            PlayerData.Instance.SetFloatValue(venuePrefix + "STATS_LONGEST_TIME", SessionData.Instance.FloatForKey(venuePrefix + "STATS_CURRENT_TIME"));
        }
        // Runs after the longest-time update above so the stored minute count reflects the new
        // record.
        CheckMinutesPlayed();
        //Customers served
        PlayerData.Instance.IncrementKey("STATS_CUSTOMERS_SERVED", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_CUSTOMERS_SERVED", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
        //Customers lost
        PlayerData.Instance.IncrementKey("STATS_CUSTOMERS_LOST", dayData.IntForKey("CUSTOMERS_ANGRY_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_CUSTOMERS_LOST", dayData.IntForKey("CUSTOMERS_ANGRY_KEY"));
        //Customers missed
        PlayerData.Instance.IncrementKey("STATS_CUSTOMERS_MISSED", dayData.IntForKey("CUSTOMERS_MISSED_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_CUSTOMERS_MISSED", dayData.IntForKey("CUSTOMERS_MISSED_KEY"));
        //GoodsSold
        PlayerData.Instance.IncrementKey("STATS_GOODS_SOLD", dayData.IntForKey("GOODS_SOLD"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_GOODS_SOLD", dayData.IntForKey("GOODS_SOLD"));
        //Goods wasted
        PlayerData.Instance.IncrementKey("STATS_GOODS_WASTED", dayData.IntForKey("GOODS_WASTED"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_GOODS_WASTED", dayData.IntForKey("GOODS_WASTED"));
        //Customer Earnings
        PlayerData.Instance.IncrementKey("STATS_COINS_EARNED", dayData.IntForKey("TOTAL_EARNINGS"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_COINS_EARNED", dayData.IntForKey("TOTAL_EARNINGS"));
        //Days completed
        PlayerData.Instance.IncrementKey("STATS_DAYS_COMPLETED");
        // Days completed is incremented before the averages below, so the divisor already includes
        // today and is at least 1 there as long as the stored count started non-negative.
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_DAYS_COMPLETED");
        //Average Satisfaction
        PlayerData.Instance.IncrementFloat("STATS_TOTAL_SATISFACTION", dayData.FloatForKey("SATISFACTION_ON_DAY"));
        // Average is recomputed from the stored total each day, e.g. total satisfaction 9.0 over 3
        // days gives 3.0.
        PlayerData.Instance.SetFloatValue("STATS_AVERAGE_SATISFACTION", PlayerData.Instance.FloatForKey("STATS_TOTAL_SATISFACTION") / PlayerData.Instance.LevelForKey("STATS_DAYS_COMPLETED"));
        PlayerData.Instance.IncrementFloat(venuePrefix + "STATS_TOTAL_SATISFACTION", dayData.FloatForKey("SATISFACTION_ON_DAY"));
        PlayerData.Instance.SetFloatValue(venuePrefix + "STATS_AVERAGE_SATISFACTION", PlayerData.Instance.FloatForKey(venuePrefix + "STATS_TOTAL_SATISFACTION") / PlayerData.Instance.LevelForKey(venuePrefix + "STATS_DAYS_COMPLETED"));
        //Races served and angered.
        string[] keys = new string[5] { "human", "orc", "dwarf", "elf", "goblin" };
        // Keys are upper-cased to build both the day keys ("ORC_SERVED_KEY") and the stat keys
        // ("STATS_ORC_SERVED").
        foreach (string race in keys)
        {
            PlayerData.Instance.IncrementKey("STATS_" + race.ToUpper() + "_SERVED", dayData.IntForKey(race.ToUpper() + "_SERVED_KEY"));
            PlayerData.Instance.IncrementKey("STATS_" + race.ToUpper() + "_ANGRY", dayData.IntForKey(race.ToUpper() + "_ANGRY_KEY"));
            PlayerData.Instance.IncrementFloat("STATS_" + race.ToUpper() + "_TOTAL_SATISFACTION", dayData.FloatForKey(race.ToUpper() + "_TOTAL_SATISFACTION_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_" + race.ToUpper() + "_SERVED", dayData.IntForKey(race.ToUpper() + "_SERVED_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_" + race.ToUpper() + "_ANGRY", dayData.IntForKey(race.ToUpper() + "_ANGRY_KEY"));
            PlayerData.Instance.IncrementFloat(venuePrefix + "STATS_" + race.ToUpper() + "_TOTAL_SATISFACTION", dayData.FloatForKey(race.ToUpper() + "_TOTAL_SATISFACTION_KEY"));
        }
        //Racial preference
        float[] averages = new float[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            // Races never served score 0; otherwise the average is total satisfaction over served
            // plus angry, e.g. 40 / (8 + 2) = 4.
            if (PlayerData.Instance.LevelForKey("STATS_" + keys[i].ToUpper() + "_SERVED") == 0)
                averages[i] = 0;
            else
                averages[i] = PlayerData.Instance.FloatForKey("STATS_" + keys[i].ToUpper() + "_TOTAL_SATISFACTION") / (PlayerData.Instance.LevelForKey("STATS_" + keys[i].ToUpper() + "_SERVED") + PlayerData.Instance.LevelForKey("STATS_" + keys[i].ToUpper() + "_ANGRY"));
        }
        float maxVal = averages.Max();
        // IndexOf returns the first match, so ties go to the earlier race in the keys order, and
        // when every average is 0 the preference is "human".
        PlayerData.Instance.SetStringValueForKey("STATS_RACIAL_PREFERENCE", keys[averages.ToList().IndexOf(maxVal)]);
        //Venue versions
        for (int i = 0; i < keys.Length; i++)
        {
            if (PlayerData.Instance.LevelForKey(venuePrefix + "STATS_" + keys[i].ToUpper() + "_SERVED") == 0)
                averages[i] = 0;
            else
                averages[i] = PlayerData.Instance.FloatForKey(venuePrefix + "STATS_" + keys[i].ToUpper() + "_TOTAL_SATISFACTION") / (PlayerData.Instance.LevelForKey(venuePrefix + "STATS_" + keys[i].ToUpper() + "_SERVED") + PlayerData.Instance.LevelForKey(venuePrefix + "STATS_" + keys[i].ToUpper() + "_ANGRY"));
        }

        maxVal = averages.Max();
        // The averages array is reused for the venue pass; every slot is overwritten in the loop
        // above, so no global values leak in.
        PlayerData.Instance.SetStringValueForKey(venuePrefix + "STATS_RACIAL_PREFERENCE", keys[averages.ToList().IndexOf(maxVal)]);

        //Fastest serve time, from days with a serve
        if (dayData.FloatForKey("SERVE_TIME_KEY") > 0 && (PlayerData.Instance.FloatForKey("STATS_FASTEST_SERVE_TIME") > dayData.FloatForKey("SERVE_TIME_KEY") || PlayerData.Instance.FloatForKey("STATS_FASTEST_SERVE_TIME") == 0))
        {
            // A day's serve time counts only when it is positive, and a stored 0 means no record
            // yet; e.g. stored 0 then day 12.5 stores 12.5, and a later day of 14 leaves 12.5.
            PlayerData.Instance.SetFloatValue("STATS_FASTEST_SERVE_TIME", dayData.FloatForKey("SERVE_TIME_KEY"));
        }
        if (dayData.FloatForKey("SERVE_TIME_KEY") > 0 && (PlayerData.Instance.FloatForKey(venuePrefix + "STATS_FASTEST_SERVE_TIME") > dayData.FloatForKey("SERVE_TIME_KEY") || PlayerData.Instance.FloatForKey(venuePrefix + "STATS_FASTEST_SERVE_TIME") == 0))
        {
            PlayerData.Instance.SetFloatValue(venuePrefix + "STATS_FASTEST_SERVE_TIME", dayData.FloatForKey("SERVE_TIME_KEY"));
        }
        //Most sold color potions
        for (int i = 1; i < 25; i++)
        {
            // Colors are numbered 1 to 24; GetMostSoldColor scans the same range.
            PlayerData.Instance.IncrementKey("STATS_COLOR" + (i) + "_SOLD", dayData.IntForKey("COLOR" + (i) + "_SOLD_KEY"));
        }
        // Must follow the global increment loop so the most-sold lookup sees today's sales; the
        // venue lookup likewise runs only after the venue loop.
        PlayerData.Instance.SetStringValueForKey("STATS_MOST_SOLD_COLOR", StatsTracker.GetMostSoldColor());
        for (int i = 1; i < 25; i++)
        {
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_COLOR" + (i) + "_SOLD", dayData.IntForKey("COLOR" + (i) + "_SOLD_KEY"));
        }
        PlayerData.Instance.SetStringValueForKey(venuePrefix + "STATS_MOST_SOLD_COLOR", StatsTracker.GetMostSoldColor(venuePrefix));

        //Items sold
        for (int i = 1; i < 6; i++)
        {
            // Indices run 1 to 5 here; the loops below use their own upper bounds (mixes and
            // condiments 1 to 3, layers 1 to 7, runes and boosters 1 to 2).
            PlayerData.Instance.IncrementKey("STATS_DISPENSER" + (i) + "_USED", dayData.IntForKey("DISPENSER" + (i) + "_USED_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_DISPENSER" + (i) + "_USED", dayData.IntForKey("DISPENSER" + (i) + "_USED_KEY"));
        }
        //Potion mixes
        for (int i = 1; i < 4; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_MIX" + (i) + "_SOLD", dayData.IntForKey("MIX" + (i) + "_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_MIX" + (i) + "_SOLD", dayData.IntForKey("MIX" + (i) + "_SOLD_KEY"));
        }
        //Layered Potions sold
        for (int i = 1; i < 8; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_LAYER" + (i) + "_POTIONS_SOLD", dayData.IntForKey("LAYER" + (i) + "_POTIONS_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_LAYER" + (i) + "_POTIONS_SOLD", dayData.IntForKey("LAYER" + (i) + "_POTIONS_SOLD_KEY"));
        }
        //Gecko, Root, Meat, Condiments, garnishes, runes, boosters
        PlayerData.Instance.IncrementKey("STATS_GECKO_SOLD", dayData.IntForKey("GECKO_SOLD_KEY"));
        PlayerData.Instance.IncrementKey("STATS_ROOT_SOLD", dayData.IntForKey("ROOT_SOLD_KEY"));
        PlayerData.Instance.IncrementKey("STATS_MEAT_SOLD", dayData.IntForKey("MEAT_SOLD_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_GECKO_SOLD", dayData.IntForKey("GECKO_SOLD_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_ROOT_SOLD", dayData.IntForKey("ROOT_SOLD_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_MEAT_SOLD", dayData.IntForKey("MEAT_SOLD_KEY"));

        for (int i = 1; i < 4; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_CONDIMENT" + (i) + "_SOLD", dayData.IntForKey("CONDIMENT" + (i) + "_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_CONDIMENT" + (i) + "_SOLD", dayData.IntForKey("CONDIMENT" + (i) + "_SOLD_KEY"));
        }

        for (int i = 1; i < 4; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_GARNISH" + (i) + "_SOLD", dayData.IntForKey("GARNISH" + (i) + "_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_GARNISH" + (i) + "_SOLD", dayData.IntForKey("GARNISH" + (i) + "_SOLD_KEY"));
        }

        for (int i = 1; i < 3; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_RUNE" + (i) + "_SOLD", dayData.IntForKey("RUNE" + (i) + "_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_RUNE" + (i) + "_SOLD", dayData.IntForKey("RUNE" + (i) + "_SOLD_KEY"));
        }

        for (int i = 1; i < 3; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_BOOSTER" + (i) + "_SOLD", dayData.IntForKey("BOOSTER" + (i) + "_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_BOOSTER" + (i) + "_SOLD", dayData.IntForKey("BOOSTER" + (i) + "_SOLD_KEY"));
        }
        //Amount sold of each color component
        for (int i = 1; i < 6; i++)
        {
            PlayerData.Instance.IncrementKey("STATS_COLOR" + (i) + "_COMPONENT_SOLD", dayData.IntForKey("COLOR" + (i) + "_COMPONENT_SOLD_KEY"));
            PlayerData.Instance.IncrementKey(venuePrefix + "STATS_COLOR" + (i) + "_COMPONENT_SOLD", dayData.IntForKey("COLOR" + (i) + "_COMPONENT_SOLD_KEY"));
        }
        //Drinks sold
        PlayerData.Instance.IncrementKey("STATS_DRINKS_SOLD", dayData.IntForKey("DRINKS_SERVED_KEY"));
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_DRINKS_SOLD", dayData.IntForKey("DRINKS_SERVED_KEY"));
        //Tips Earned
        PlayerData.Instance.IncrementKey("STATS_TIPS_EARNED", (int)dayData.FloatForKey("TIPS_KEY"));
        // Tips are stored as a float per day but truncated toward zero before adding to the
        // integer stats, e.g. 7.9 adds 7.
        PlayerData.Instance.IncrementKey(venuePrefix + "STATS_TIPS_EARNED", (int)dayData.FloatForKey("TIPS_KEY"));
        //All emblems for a day;
        if (dayData.IntForKey("DAILY_TASK_1") == 1 && dayData.IntForKey("DAILY_TASK_2") == 1 && dayData.IntForKey("DAILY_TASK_3") == 1)
            PlayerData.Instance.IncrementKey("STATS_ALL_EMBLEMS_STRAIGHT");
        else
            PlayerData.Instance.SetKeyValue("STATS_ALL_EMBLEMS_STRAIGHT", 0);

        //Consecutive days played
        if (System.DateTime.Now.DayOfYear == SessionData.Instance.lastSession.DayOfYear + 1)
        {
            // Streak logic compares only DayOfYear of now and of SessionData.lastSession: the next
            // day increments, the same day leaves the streak unchanged, and any other gap resets
            // it to 0.
            PlayerData.Instance.IncrementKey("STATS_CONSECUTIVE_DAYS");
        }
        else if (System.DateTime.Now.DayOfYear == 1 && SessionData.Instance.lastSession.DayOfYear >=365)
        {
            // Handles the year boundary: today being day 1 after a last session on day 365 or 366
            // counts as consecutive.
            PlayerData.Instance.IncrementKey("STATS_CONSECUTIVE_DAYS");
        }
        else if (System.DateTime.Now.DayOfYear == SessionData.Instance.lastSession.DayOfYear)
        {

        }
        else
        {
            //Reset to zero
            PlayerData.Instance.SetKeyValue("STATS_CONSECUTIVE_DAYS", 0);
        }
        // Called last, after the streak check above has read lastSession.
        SessionData.Instance.SaveNewSession();
    }

    //Gets the most sold color without any venue prefix.
    public static string GetMostSoldColor()
    {
        // An empty prefix makes the lookup use the global STATS_COLORn_SOLD keys.
        return GetMostSoldColor(string.Empty);
    }

    //Gets the most sold color, using the venue prefix if venuePrefix is not empty.
    public static string GetMostSoldColor(string venuePrefix)
    {
        // Starting at color 1 with a count of 0 means that if no color has sales the result is
        // color 1.
        int mostSoldColor = 1;
        int mostSoldColorCount = 0;
        for (int i = 1; i < 25; i++)
        {
            int colorCount = PlayerData.Instance.LevelForKey(venuePrefix + "STATS_COLOR" + (i) + "_SOLD");
            // Strict greater-than keeps the first maximum, so ties go to the lower color number.
            if (colorCount > mostSoldColorCount)
            {
                mostSoldColorCount = colorCount;
                mostSoldColor = i;
            }
        }
        // Enum ToString gives the member name, or the number as text if FillColorNames has no
        // member with that value.
        return ((FillColorNames)mostSoldColor).ToString();
    }

    public static void ResetCurrentTime()
    {
        // Clears the global session timer and each venue's timer, so the next session's
        // longest-time comparison starts from 0.
        SessionData.Instance.SetFloatValue("STATS_CURRENT_TIME", 0);
		// Venues are assumed to be indexed from 0 up to VENUES_UNLOCKED minus 1; venues at or
		// above that count are not cleared.
		for (int i = 0; i < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"); i++) 
		{
			SessionData.Instance.SetFloatValue("VENUE"+i+"_STATS_CURRENT_TIME", 0);
		}
    }

    public static void CheckMinutesPlayed()
    {
        float currentLongestTime = PlayerData.Instance.FloatForKey("STATS_LONGEST_TIME");
        // The cast binds before the division, so seconds are truncated and then integer-divided,
        // e.g. 185.7 becomes 185 and then 3 minutes.
        int longestMinutes = (int)currentLongestTime / 60;
        PlayerData.Instance.SetKeyValue("STATS_LONGEST_MINUTES", longestMinutes);
    }

    public static void TrackVenueGoals(DataTable dayData, VenueGoal[] venueGoals)
    {
        // Only venues 0 and 1 have venue-specific counters here; for any other index only the
        // generic goal check below runs.
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        //Check specific venue goals
        if (venueIndex == 0)
        {
            if (PlayerData.Instance.LevelForKey("VENUE0_STATS_MOST_CUSTOMERS_IN_A_DAY") < dayData.IntForKey("CUSTOMERS_HAPPY_KEY"))
                PlayerData.Instance.SetKeyValue("VENUE0_STATS_MOST_CUSTOMERS_IN_A_DAY", dayData.IntForKey("CUSTOMERS_HAPPY_KEY"));
            if (PlayerData.Instance.LevelForKey("VENUE0_STATS_MOST_EARNINGS_IN_A_DAY") < dayData.IntForKey("TOTAL_EARNINGS"))
                PlayerData.Instance.SetKeyValue("VENUE0_STATS_MOST_EARNINGS_IN_A_DAY", dayData.IntForKey("TOTAL_EARNINGS"));
            // Applies only once VENUE0_DAYS exceeds 40; the day's satisfaction is scaled by 20 and
            // truncated, e.g. 4.35 becomes 87, and kept as a running maximum.
            if (PlayerData.Instance.LevelForKey("VENUE0_DAYS") > 40 && PlayerData.Instance.LevelForKey("VENUE0_STATS_SATISFACTION_BEYOND_FORTY") < (int)(dayData.FloatForKey("SATISFACTION_ON_DAY") * 20))
                PlayerData.Instance.SetKeyValue("VENUE0_STATS_SATISFACTION_BEYOND_FORTY", (int)(dayData.FloatForKey("SATISFACTION_ON_DAY") * 20));
            // Adds the three daily task flags, so a day with all three set adds 3 emblems.
            PlayerData.Instance.IncrementKey("VENUE0_STATS_EMBLEMS_EARNED", dayData.IntForKey("DAILY_TASK_1") + dayData.IntForKey("DAILY_TASK_2") + dayData.IntForKey("DAILY_TASK_3"));

        }
        else if (venueIndex == 1)
        {
            // The streak grows on days with no angry customers and resets to 0 otherwise; the MAX
            // key below keeps its highest value.
            if (dayData.IntForKey("CUSTOMERS_ANGRY_KEY") == 0)
                PlayerData.Instance.IncrementKey("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK");
            else
                PlayerData.Instance.SetKeyValue("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK", 0);
            if (PlayerData.Instance.LevelForKey("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK_MAX") < PlayerData.Instance.LevelForKey("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK"))
                PlayerData.Instance.SetKeyValue("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK_MAX", PlayerData.Instance.LevelForKey("VENUE1_STATS_NO_LOST_CUSTOMERS_STREAK"));
            if (PlayerData.Instance.FloatForKey("VENUE1_STATS_MOST_TIPS_IN_A_DAY") < dayData.FloatForKey("TIPS_KEY"))
                PlayerData.Instance.SetFloatValue("VENUE1_STATS_MOST_TIPS_IN_A_DAY", dayData.FloatForKey("TIPS_KEY"));
            // Set, not incremented, so this key holds only the current day's condiment total.
            PlayerData.Instance.SetKeyValue("VENUE1_STATS_ALL_CONDIMENTS_SOLD", dayData.IntForKey("CONDIMENT1_SOLD_KEY") + dayData.IntForKey("CONDIMENT2_SOLD_KEY") + dayData.IntForKey("CONDIMENT3_SOLD_KEY"));
            // Adds boosters 1 and 2 sold to dwarves and accumulates across days.
            PlayerData.Instance.IncrementKey("VENUE1_STATS_BOOSTER_TO_DWARF", dayData.IntForKey("BOOSTER1_TO_DWARF_SOLD_KEY") + dayData.IntForKey("BOOSTER2_TO_DWARF_SOLD_KEY"));
        }
        //Check venue goals, (Which should be in a list, similar to achievements, but there times are different).
        foreach (VenueGoal goal in venueGoals)
        {
            // A goal key of 0 means not yet done; once the condition counter reaches
            // amountRequired the key becomes 1, so each goal adds to GOALS_DONE only once.
            if (PlayerData.Instance.LevelForKey(goal.key) == 0 && PlayerData.Instance.LevelForKey(goal.conditionKey) >= goal.amountRequired)
            {
                PlayerData.Instance.SetKeyValue(goal.key, 1);
                PlayerData.Instance.IncrementKey("VENUE" + venueIndex + "_GOALS_DONE");
            }
        }
    }

    public static void TrackUpgradeVenueGoals(VenueGoal[] venueGoals, int venue)
    {
        // Once 16 upgrades are recorded this block is skipped, so the count is no longer
        // recomputed and STATS_FULLY_UPGRADED is not incremented again for that venue.
        if (PlayerData.Instance.LevelForKey("VENUE" + venue + "_STATS_UPGRADES_BOUGHT") < 16)
        {
            // Subtracting 4 treats a level of 1 in each of the four upgrade tracks as nothing
            // bought, e.g. levels 5, 5, 5, 5 give 16.
            PlayerData.Instance.SetKeyValue("VENUE" + venue + "_STATS_UPGRADES_BOUGHT", PlayerData.Instance.LevelForKey("DURATION_VENUE" + venue) + PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + venue) + PlayerData.Instance.LevelForKey("TIP_VENUE" + venue) + PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + venue) - 4);
            // Counts a venue as fully upgraded only when the recomputed total equals exactly 16.
            if (PlayerData.Instance.LevelForKey("VENUE" + venue + "_STATS_UPGRADES_BOUGHT") == 16)
                PlayerData.Instance.IncrementKey("STATS_FULLY_UPGRADED");

        }
        //Check venue goals, (Which should be in a list, similar to achievements, but there times are different).
        foreach (VenueGoal goal in venueGoals)
        {
            if (PlayerData.Instance.LevelForKey(goal.key) == 0 && PlayerData.Instance.LevelForKey(goal.conditionKey) >= goal.amountRequired)
            {
                PlayerData.Instance.SetKeyValue(goal.key, 1);
                PlayerData.Instance.IncrementKey("VENUE" + venue + "_GOALS_DONE");
            }
        }
    }

    public static float GetVenueGoalsProgress(VenueGoal[] venueGoals)
    {
        float venueProgress = 0;
        for (int i = 0; i < venueGoals.Length; i++)
        {
            VenueGoal goal = venueGoals[i];
            float venueGoalProgress = PlayerData.Instance.LevelForKey(goal.conditionKey) / goal.amountRequired;
            venueGoalProgress = Mathf.Min(venueGoalProgress, 1); //Ensure cap goal maxes at 100%
            // Each goal contributes its capped ratio divided by the goal count, so with 4 goals
            // one completed goal adds 0.25; an empty array returns 0.
            venueProgress += venueGoalProgress / venueGoals.Length;
        }
        // The final clamp keeps the result within 0 to 1.
        return Mathf.Clamp(venueProgress, 0, 1);
    }


    public static void ReportAchievements(AchievementsData[] achievementsList)
    {
        foreach (AchievementsData achievement in achievementsList)
        {
            // Achievements with an empty storeId are skipped; the rest report progress under
            // googlePlayId.
            if (achievement.storeId != string.Empty)
            {
                // Progress is the counter over amountRequired times 100, then capped, e.g. 30
                // against a requirement of 10 gives 300, reported as 100.
                float reportValue = (PlayerData.Instance.LevelForKey(achievement.conditionKey) / achievement.amountRequired) * 100;
                reportValue = Mathf.Min(reportValue, 100);//Max out at 100.

                //Use the google play key
                UnityEngine.Social.ReportProgress(achievement.googlePlayId, reportValue, AchievementReported);
			}
        }
    }

    /// <summary>
    /// Callback passed to Social.ReportProgress; it only logs whether the report succeeded.
    /// </summary>
    public static void AchievementReported(bool success)
    {
        if (success)
        {
            Debug.Log("Successfully reported achievement progress");
        }
        else
        {
            Debug.Log("Failed to report achievement");
        }
    }

}
