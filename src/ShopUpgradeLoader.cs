/*
 * Reads the shop upgrade catalogue from a JSON text resource and builds it into items keyed by
 * name, then into ordered groups of those items. LoadJSON is a coroutine: it first parses the
 * definitions into ShopUpgradeItem objects in a key table, then builds each ShopUpgradeItemGroup
 * by looking up its descriptor and children in that table, and it calls the given action once both
 * passes finish. Each item also answers questions about price, requirements, unlocks and progress
 * against the player's levels in PlayerData.
 */
using System;
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using Inutil;
using Lanretor.AssetLocation;

public class ShopUpgradeLoader
{
	public List<ShopUpgradeItemGroup> items;
	private Hashtable itemsTable;

	public ShopUpgradeLoader ()
	{
		itemsTable = new Hashtable();
		items = new List<ShopUpgradeItemGroup>();
	}
	
	public ShopUpgradeItem ItemForKey(string key)
	{
		// Returns null for an unknown key, because the Hashtable indexer gives null and the as
		// cast passes it through.
		return itemsTable[key] as ShopUpgradeItem;
	}
	
	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	public void Clear ()
	{
		itemsTable = new Hashtable();
		items = new List<ShopUpgradeItemGroup>();
	}
	
	public IEnumerator LoadJSON(string location, Action action)
	{
		ResourceRequest request = Resources.LoadAsync<TextAsset>(location);
		
		yield return request;
		
		TextAsset asset = request.asset as TextAsset;
		
		Dictionary<string, object> root = Json.Deserialize(asset.text) as Dictionary<string, object>;
		// The root must hold a "definitions" list of item objects and an "items" list of group
		// objects.
		List<object> jsonItems = root["definitions"] as List<object>;
		List<object> groupItems = root["items"] as List<object>;
		
		foreach(Dictionary<string, object> item in jsonItems)
		{
			ShopUpgradeItem shopItem = new ShopUpgradeItem(item);
			// Add throws on a repeated key, so each definition key must be unique.
			itemsTable.Add(shopItem.key, shopItem);
			
			yield return null;
		}
		
		// Definitions are parsed first because groups resolve their descriptor and children from
		// itemsTable by key; a key that is not defined there yields null.
		foreach(Dictionary<string, object> item in groupItems)
		{
			ShopUpgradeItemGroup group = new ShopUpgradeItemGroup(item);
			group.descriptor = itemsTable[group.key] as ShopUpgradeItem;

			List<object> children = (List<object>)item["children"];

			foreach(object child in children)
			{
				string childKey = (string)child;
				group.AddChild(itemsTable[childKey] as ShopUpgradeItem );
			}
			items.Add(group);
			yield return null;
		}
		
		action.Invoke();
	}
}

[System.Serializable]
public class ShopUpgradeItem : ShopUpgradeBase
{
	public string title; 

	public Sprite sprite;
	public UpgradeString prices;
	public UpgradeString rubies;
	public UpgradeString sapphires;
	public int maxLevel; 
	public UpgradeString values;

	public Hashtable requirements;
	public Hashtable unlocks; 
	public AssetLocation thumb;
	public string details;
	public string ratingBackground;
	public string ratingFill;

	public string previewKey;

	public ShopUpgradeItem(Dictionary<string, object> dictionary) : base(dictionary)
	{
		// The title comes from the "description" field. The "prices" and "max_level" fields must
		// be present, while the other fields are optional and stay null when absent.
		title = (string)dictionary["description"];
		prices = new UpgradeString((string)dictionary["prices"]);

		bool containsRubies = dictionary.ContainsKey("rubies");
		if (containsRubies) {
			rubies = new UpgradeString((string)dictionary["rubies"]);
		}

		bool containsSapphires = dictionary.ContainsKey("sapphires");
		if (containsSapphires) {
			sapphires = new UpgradeString((string)dictionary["sapphires"]);
		}

		// MiniJSON returns integers boxed as Int64, so they are unboxed to long before narrowing
		// to int.
		maxLevel = (int)(System.Int64)dictionary["max_level"];

		bool containsValues = dictionary.ContainsKey("values");
		if (containsValues)
		{
			string valuesString = (string)dictionary["values"];
			values = new UpgradeString(valuesString);
		}

		//Thumbnail is an array of [bundlename, assetname]
		bool containsThumbnail = dictionary.ContainsKey("thumb");
		if (containsThumbnail) {
			List<object> thumbTuple = (List<object>)dictionary["thumb"];
			string bundle = (string)thumbTuple[0];
			string asset = (string)thumbTuple[1];

			thumb = new AssetLocation(bundle, asset);
		}

		bool containsDetails = dictionary.ContainsKey ("details");
		if (containsDetails) {
			details = (string)dictionary["details"];
		}

		bool containsStatistics = dictionary.ContainsKey ("ratings");
		if (containsStatistics) {
			List<object> ratings = (List<object>)dictionary["ratings"];
			ratingFill = (string)ratings[0];
			ratingBackground = (string)ratings[1];
		}

		bool containsUnlocks = dictionary.ContainsKey("unlocks");
		if (containsUnlocks)
		{
			List<object> unlocksTable = (List<object>)dictionary["unlocks"];

			unlocks = new Hashtable();
			
			for(int i = 0; i < unlocksTable.Count; i++)
			{
				List<object> levelUnlocks = (List<object>)unlocksTable[i];
				
				if (levelUnlocks.Count > 0)
				{
					List<ShopUpgradeUnlock> unlocksLevel = new List<ShopUpgradeUnlock>();
					
					// Unlocks are keyed from 1, so the list at position 0 is stored under 1 and is
					// what OnBuy(1) applies; an empty inner list adds no key.
					unlocks[i+1] = unlocksLevel;

					foreach(List<object> unlock in levelUnlocks)
					{
						string key = (string)unlock[0];
						int level = (int)(System.Int64)unlock[1];
						
						unlocksLevel.Add(new ShopUpgradeUnlock(key, level));
					}
				}
			} 
		}

		bool containsPreview = dictionary.ContainsKey("preview");
		if (containsPreview)
		{
			previewKey = (string)dictionary["preview"];
		}

		bool containsRequirements = dictionary.ContainsKey("requirements");
		if (containsRequirements)
		{
			requirements = new Hashtable ();
			
			List<object> requirementsTable = (List<object>)dictionary["requirements"];
			
			for(int i = 0; i < requirementsTable.Count; i++)
			{
				List<object> requirementList = (List<object>)requirementsTable[i];
				
				if (requirementList.Count > 0)
				{	
					List<ShopUpgradeRequirement> requirementsConditions = new List<ShopUpgradeRequirement>();
					
					// Requirements are keyed from 0 to match CanUpgradeToLevel's level - 1, so the
					// list at position 0 guards the upgrade to level 1.
					requirements[i] = requirementsConditions;
					
					foreach(List<object> requirement in requirementList)
					{
						string key = (string)requirement[0];
						int level = (int)(System.Int64)requirement[1];
						
						requirementsConditions.Add(new ShopUpgradeRequirement(key, level));
					}
				}
			} 
		}
	}

	public float UpgradePriceToMaxLevel(int level)
	{
		float price = 0;
		// Sums the levels from the given one through maxLevel inclusive; from level 2 with
		// maxLevel 3 that adds the prices at positions 1 and 2.
		for (int i = level; i <= maxLevel; ++i) {
			price += UpgradePriceForLevel(i);
		}

		return price;
	}

	public float UpgradePriceForLevel(int level)
	{
		// Level 0 costs nothing; level n reads the price series at n - 1, so level 1 takes the
		// first entry.
		if (level == 0) {
			return 0;
		}

		return prices.GetFloatForLevel(level - 1);
	}

	public float UpgradeRubiesForLevel(int level)
	{
		if (level == 0) {
			return 0;
		}
		
		return rubies.GetFloatForLevel(level - 1);
	}
	
	public float UpgradeSapphiresForLevel(int level)
	{
		if (level == 0) {
			return 0;
		}
		
		return sapphires.GetFloatForLevel(level - 1);
	}

	public bool CanUpgradeToLevel(int level)
	{
		int index = level - 1;

		// An item without requirements can always be upgraded, and so can a level with no entry in
		// the table.
		if (requirements == null) {
			return true;
		}

		List<ShopUpgradeRequirement> requirementsForIndex = requirements[index] as List<ShopUpgradeRequirement>;
		if (requirementsForIndex != null && requirementsForIndex.Count > 0) {
			foreach(ShopUpgradeRequirement requirement in requirementsForIndex) {
				if (!requirement.ConditionsMet()) {
					return false;
				}
			}
		}
		
		return true;
	}

	public void OnBuy(int level)
	{
		if (unlocks != null) {
			// The unlocks for a level set the target keys to fixed levels; a level with no entry
			// unlocks nothing.
			List<ShopUpgradeUnlock> unlockedItems = (List<ShopUpgradeUnlock>)unlocks[level];
			
			if (unlockedItems != null) {
				foreach(ShopUpgradeUnlock unlock in unlockedItems) {
					unlock.Unlock();
				}
			}
		}
	}

	public string Title()
	{
		return title;
	}

	public float Progress()
	{
		int level = PlayerData.Instance.LevelForKey(key);

		// Divides the player's level by maxLevel, so level 3 of 5 gives 0.6; a key the player
		// lacks reads as 0.
		return (float)level/maxLevel;
	}

	public float ValueLevelProgress(int level)
	{
		if (values != null) {
			float min = values.GetFloatForLevel(0);
			float max = values.GetFloatForLevel(maxLevel);
			float current = values.GetFloatForLevel(level);
			
			// Places the current value between the values at level 0 and maxLevel, and Abs keeps
			// falling series positive: 10 at level 0, 4 at max and 7 now give |(7-10)/(4-10)| =
			// 0.5.
			return Mathf.Abs((current - min)/(max - min));
		}
		
		return 0.0f;
	}

}

[System.Serializable]
public class ShopUpgradeBase
{
	public string key;

	public ShopUpgradeBase(Dictionary<string, object> dictionary)
	{
		key = (string)dictionary["key"];
	}
}

[System.Serializable]
public class ShopUpgradeItemGroup: ShopUpgradeBase
{
	public ShopUpgradeItem descriptor;
	public List<ShopUpgradeItem> children;
	public ShopUpgradeType type;

	public enum ShopUpgradeType
	{
		Single,
		Group
	}

	public ShopUpgradeItemGroup(Dictionary<string, object> dictionary) : base(dictionary)
	{
		children = new List<ShopUpgradeItem>();

		string typeString = (string)dictionary["type"];

		// Only the exact string "SINGLE" gives Single; any other value is treated as Group.
		if (typeString == "SINGLE") {
			type = ShopUpgradeType.Single;
		} else { //GROUP 
			type = ShopUpgradeType.Group;			
		}
	}

	public void AddChild(ShopUpgradeItem item)
	{
		children.Add(item);
	}

	public string Title()
	{
		return descriptor.title;
	}

	public float Progress()
	{
		int maxLevel = 0;
		int currentLevel = 0;

		foreach(ShopUpgradeItem item in children)
		{
			currentLevel += PlayerData.Instance.LevelForKey(item.key);
			maxLevel += item.maxLevel;
		}

		// Sums levels and maxima across the children, so levels 1 and 2 out of maxima 3 and 5 give
		// 3/8 = 0.375.
		return (float)currentLevel/maxLevel;
	}
}

[System.Serializable]
public class ShopUpgradeRequirement
{
	private string _key;
	private int _level;
	
	public ShopUpgradeRequirement(string key, int level)
	{
		_key = key;
		_level = level;
	}
	
	//Check to see if the player's current level of the plan meets our requirement
	public bool ConditionsMet()
	{
		int currentLevel =  PlayerData.Instance.LevelForKey(_key);
		
		// Met when the player's stored level for the key is at least the required one; a missing
		// key counts as 0.
		return currentLevel >= _level;
	}
}

[System.Serializable]
public class ShopUpgradeUnlock
{
	private string _key;
	private int _level;
	
	public ShopUpgradeUnlock(string key, int level)
	{
		_key = key;
		_level = level;
	}
	
	public void Unlock()
	{
		// Sets the level outright, so it can also lower a level that the player already had
		// higher.
		PlayerData.Instance.ChangeLevel(_key, _level);
	}
}
