/*
 * Serves tuning values from UpgradeString tables. Single tables take a level from the caller.
 * Per-venue arrays are indexed by the player's active venue level and read at an upgrade level
 * stored under a key built from that venue.
 */
using UnityEngine;

public class MiscellaneousList : ScriptableObject {

	[SerializeField] private UpgradeString mixingCupCount;
	[SerializeField] private UpgradeString cleaningTime;
	[SerializeField] private UpgradeString cookingTimeReduction;
	[SerializeField] private UpgradeString tableTipIncrease;
	[SerializeField] private UpgradeString counterPatienceIncrease;
	[SerializeField] private UpgradeString[] dayDuration;
	[SerializeField] private UpgradeString[] patienceBonus;
	[SerializeField] private UpgradeString[] tipBonus;
	[SerializeField] private UpgradeString[] arrivalRate;

	public int GetMixingCupsForLevel(int level) {
		return mixingCupCount.GetIntForLevel(level);
	}
	
	public float GetCleaningTimeForLevel(int level) {
		return cleaningTime.GetFloatForLevel(level);
	}
	
	public int GetCookingTimeReductionForLevel(int level) {
		return cookingTimeReduction.GetIntForLevel(level);
	}
	
	public float GetTableTipIncreaseForLevel(int level) {
		return tableTipIncrease.GetFloatForLevel(level);
	}
	
	public float GetCounterPatienceIncreaseForLevel(int level) {
		return counterPatienceIncrease.GetFloatForLevel(level);
	}
	
	public float GetBaseDayDuration() {
		// The active venue level doubles as an array index, so each venue array needs an entry for
		// every venue level in use.
		int venueLevel = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");

		// Level 1 is read as the base value, ignoring purchased upgrades.
		return dayDuration[venueLevel].GetFloatForLevel(1);
	}
	
	public float GetCurrentDayDuration() {
		int venueLevel = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");

		// The key is the prefix plus the venue number: venue 2 reads "DURATION_VENUE2".
		int upgradeLevel = PlayerData.Instance.LevelForKey("DURATION_VENUE" + venueLevel);
		return dayDuration[venueLevel].GetFloatForLevel(upgradeLevel);
	}
	
	public float GetCurrentPatienceBonus() {
		int venueLevel = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");

		int upgradeLevel = PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + venueLevel);
		// Uses the same pattern with the PATIENCE_VENUE prefix; the tip and arrival getters below
		// use TIP_VENUE and ARRIVAL_VENUE.
		return patienceBonus[venueLevel].GetFloatForLevel(upgradeLevel);
	}
	
	public float GetCurrentTipBonus() {
		int venueLevel = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		int upgradeLevel = PlayerData.Instance.LevelForKey("TIP_VENUE" + venueLevel);
		return tipBonus[venueLevel].GetFloatForLevel(upgradeLevel);
	}
	
	public float GetCurrentArrivalRateReduction() {
		int venueLevel = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		int upgradeLevel = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + venueLevel);
		return arrivalRate[venueLevel].GetFloatForLevel(upgradeLevel);
	}
}
