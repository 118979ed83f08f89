/*
 * Keeps the player's saved progress in string-keyed tables: one Hashtable of boxed ints and floats
 * for levels, counters and gem counts, and one of strings, plus a friends list, in-memory coins
 * and a first-run flag. Readers such as LevelForKey insert a default when a key is missing, so a
 * read can also add an entry. The constructor seeds the starting levels, SaveFileMigration moves
 * version numbers 0 and 1 up to 2, and Instance returns the copy that PlayerManager holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalnoRa.Constants;

[Serializable]
public class PlayerData
	
{

	[SerializeField]
	private Hashtable values;

	[SerializeField]
	private Hashtable stringValues;

	[SerializeField]
	public List<string> fbFriends;

	private float _currentCoins;
	private bool _firstRun;

	public PlayerData ()
	{
		values = new Hashtable ();
		stringValues = new Hashtable ();
		fbFriends = new List<string> ();
		// The tables must exist before InitializePlayerData writes its defaults into them.
		InitializePlayerData ();
	}
	public float CurrentCoins {
		get {
			return _currentCoins;
		}
	}

	public string CurrentCoinsString
	{
		get
		{
			return Constants.FormattedCoins (_currentCoins);
		}
	}

	public void EarnCoins(float coins)
	{
		_currentCoins += coins;
	}

	public void SpendCoins(float coins)
	{
		_currentCoins -= coins;
	}

	/// <summary>
	/// Rubies are the int count stored under BOOSTER1_QUANTITY, widened to float.
	/// </summary>
	public float CurrentRubies {
		get {
			return LevelForKey ("BOOSTER1_QUANTITY");
		}
	}

	public float CurrentSapphires {
		get {
			return LevelForKey ("BOOSTER2_QUANTITY");
		}
	}

	public bool FirstRun {
		get {
			return _firstRun;
		}
	}

	public void DidFirstRun ()
	{
		// Clears the flag that InitializePlayerData sets on every new PlayerData.
		_firstRun = false;
	}
	
	public Hashtable GetValues ()
	{
		return values;
	}

	public Hashtable GetStringValues ()
	{
		return stringValues;
	}

	private void InitializePlayerData ()
	{
		_firstRun = true;
		ChangeLevel ("SAVEFILE_VERSION", 2);
		ChangeLevel ("RED_DISP_UNLOCK", 1);
		ChangeLevel ("RED_DISP_LEVEL", 1);
		ChangeLevel ("RED_DISP_FILLRATE", 1);
		ChangeLevel ("RED_DISP_CAPACITY", 1);
		ChangeLevel ("RED_DISP_RESTOCK", 1);
		
		ChangeLevel ("YELLOW_DISP_UNLOCK", 1);
		ChangeLevel ("YELLOW_DISP_LEVEL", 1);
		ChangeLevel ("YELLOW_DISP_FILLRATE", 1);
		ChangeLevel ("YELLOW_DISP_CAPACITY", 1);
		ChangeLevel ("YELLOW_DISP_RESTOCK", 1);
		
		ChangeLevel ("BLUE_DISP_UNLOCK", 1);
		ChangeLevel ("BLUE_DISP_LEVEL", 1);
		ChangeLevel ("BLUE_DISP_FILLRATE", 1);
		ChangeLevel ("BLUE_DISP_CAPACITY", 1);
		ChangeLevel ("BLUE_DISP_RESTOCK", 1);
		
		ChangeLevel ("VENUES_UNLOCKED", 1);
		ChangeLevel ("VENUE_ACTIVE", 0);

		ChangeLevel ("VENUE0_DAYS", 0);
		ChangeLevel ("UNLOCK_VENUE0", 1);
		ChangeLevel ("DURATION_VENUE0", 1);
		ChangeLevel ("PATIENCE_VENUE0", 1);
		ChangeLevel ("TIP_VENUE0", 1);
		ChangeLevel ("ARRIVAL_VENUE0", 1);
		
		ChangeLevel ("VENUE1_DAYS", 0);
		ChangeLevel ("VENUE2_DAYS", 0);
		ChangeLevel ("VENUE3_DAYS", 0);
		ChangeLevel ("VENUE4_DAYS", 0);
		
		ChangeLevel ("MIXINGCUP_COUNT", 0);
		ChangeLevel ("FURNITURE_LEVEL", 1);
		ChangeLevel ("TABLE_LEVEL", 1);
		ChangeLevel ("COUNTER_LEVEL", 1);

		ChangeLevel ("GRILL_LEVEL", 1);
		ChangeLevel ("CLEANING_LEVEL", 1);

		ChangeLevel ("SHOW_LEVEL_AD", 2);
		ChangeLevel ("INCENTIVE_REMAINING", AdManager.INCENTIVE_ADS_PER_DAY); 
	}

	public static PlayerData Instance
	{
		get
		{
			return PlayerManager.Instance.PlayerData;
		}
	}

	public void SaveFileMigration ()
	{
		// A missing key reads as 0 and is stored, so data without a version number also gets
		// migrated.
		if (LevelForKey ("SAVEFILE_VERSION") == 0 || LevelForKey ("SAVEFILE_VERSION") == 1) {
			ChangeLevel ("FURNITURE_LEVEL", 1);
			ChangeLevel ("SAVEFILE_VERSION", 2);
		}
	}
	
	public int LevelForKey (string key)
	{
		if (!values.ContainsKey (key)) {
			values [key] = 0;
		}
		
		return (int)values [key];
	}

	public void SetKeyValue (string key, int level)
	{
		values [key] = level;
	}

	public void IncrementKey (string key)
	{
		if (values.ContainsKey (key)) {
			int value = (int)values [key];
			value++;
			values [key] = value;
		} else {
			values [key] = 1;
		}
	}

	/// <summary>
	/// A missing key starts from 0, so the first call stores the increment itself; a negative
	/// increment subtracts, which the Spend gem methods rely on.
	/// </summary>
	public void IncrementKey (string key, int increment)
	{
		if (values.ContainsKey (key)) {
			int value = (int)values [key];
			value += increment;
			values [key] = value;
		} else {
			values [key] = increment;
		}
	}

	public void ChangeLevel (string key, int level)
	{
		// Overwrites without a check, the same as SetKeyValue; ShopUpgradeUnlock uses it to set
		// levels.
		values [key] = level;
	}

	public float FloatForKey (string key)
	{
		if (!values.ContainsKey (key)) {
			values [key] = 0f;
		}
		
		return (float)values [key];
	}
	
	public void SetFloatValue (string key, float level)
	{
		values [key] = level;
	}
	
	public void IncrementFloat (string key, float increment)
	{
		if (values.ContainsKey (key)) {
			float value = (float)values [key];
			value += increment;
			values [key] = value;
		} else {
			values [key] = increment;
		}
	}
	
	/// <summary>
	/// This string overload of ChangeLevel, unlike the int one, never overwrites an existing value.
	/// </summary>
	private void ChangeLevel (string key, string value)
	{
		if (!stringValues.ContainsKey (key)) {
			stringValues.Add (key, value);
		}
	}
	
	public string GetStringValueForKey (string key)
	{
		if (!stringValues.ContainsKey (key)) {
			stringValues [key] = string.Empty;
		}
		
		return (string)stringValues [key];
	}
	
	public void SetStringValueForKey (string key, string value)
	{
		stringValues [key] = value;
	}
	
	/// <summary>
	/// Builds a slash-separated list: on an absent or empty entry "A" becomes the value, and a
	/// later "B" makes it "A/B".
	/// </summary>
	public void AppendUpgradeString (string key, string append)
	{
		if (!stringValues.ContainsKey (key) || (stringValues [key] as string) == string.Empty) {
			stringValues [key] = append;
		} else { 
			stringValues [key] = stringValues [key] + "/" + append;
		}
	}

	/******* VENUES *******/
	public int GetCurrentVenue ()
	{
		return LevelForKey ("VENUE_ACTIVE");
	}

	public int GetDaysForCurrentVenue()
	{
		// Builds the per-venue key from the active index, so VENUE_ACTIVE 2 reads VENUE2_DAYS.
		return LevelForKey ("VENUE" + GetCurrentVenue() + "_DAYS");
	}

	public int GetDaysForVenue(int index)
	{
		return LevelForKey ("VENUE" + index + "_DAYS");
	}

	public void EarnRubyGems (int quantity)
	{
		IncrementKey ("BOOSTER1_QUANTITY", quantity);
	}
	
	public void EarnSapphireGems (int quantity)
	{
		IncrementKey ("BOOSTER2_QUANTITY", quantity);
	}

	public void SpendRubyGems (int quantity)
	{
		IncrementKey ("BOOSTER1_QUANTITY", quantity * -1);
	}
	
	public void SpendSapphireGems (int quantity)
	{
		IncrementKey ("BOOSTER2_QUANTITY", quantity * -1);
	}

}
