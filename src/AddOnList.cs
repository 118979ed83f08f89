/*
 * Holds the add-on blueprints and answers lookups in two ways: by key, through a table built in
 * OnEnable, or by position, through per-type lists of blueprint indices set by SetAvailableAddOns.
 * The condiment and garnish lists stay null until SetAvailableAddOns runs, so AddOnDataForIndex,
 * RandomCondiment, RandomGarnish and the availability checks need it called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Lanretor;

using UnityEngine;

public class AddOnList : ScriptableObject
{
	List<int> availableAddOns;
	List<int> availableCondiments;
	List<int> availableGarnishes;

	[SerializeField]
	AddOnDetailBlueprint[] addOnBlueprint;
	Hashtable addOnBlueprintTable;

	[SerializeField]
	AddOnBottle[] addOnContainers;
	[SerializeField]
	AddOnBox[] addOnBoxes;

	void OnEnable()
	{
		// Set blueprint
		addOnBlueprintTable = new Hashtable();
		// Hashtable.Add throws if two blueprints share a key.
		foreach (AddOnDetailBlueprint blueprint in addOnBlueprint) {
			addOnBlueprintTable.Add(blueprint.key, blueprint);
		}
	}

	public AddOnDetail AddOnDetailForKey(string key, AddOnLevels levels)
	{
		return ((AddOnDetailBlueprint)addOnBlueprintTable [key]).Detail(levels);
	}

	public AddOnDetail AddOnDetailForKey(string key)
	{
		return ((AddOnDetailBlueprint)addOnBlueprintTable [key]).Detail();
	}

	public AddOnBottle BottleForLevel(int level)
	{
		return addOnContainers[0];
	}

	public AddOnBox BoxForLevel(int level)
	{
		return addOnBoxes[0];
	}

	public AddOnData AddOnDataForIndex(int index)
	{
		// Condiments are 1, 2, 3
		if (index <= 3) {
			int condimentIndex = index - 1;
			int addOnIndex = availableCondiments[condimentIndex];
			return addOnBlueprint[addOnIndex].Detail().Data();
		} else {
			// Garnishes start at 4
			int garnishIndex = index - 4;
			int addOnIndex = availableGarnishes[garnishIndex];
			return addOnBlueprint[addOnIndex].Detail().Data();
		}
	}

	public AddOnData RandomCondiment()
	{
		if (availableCondiments.Count > 0) {
			// Range with int bounds excludes the maximum, so every position in the list can be
			// chosen.
			int condimentIndex = UnityEngine.Random.Range(0, availableCondiments.Count);
			int addOnIndex = availableCondiments [condimentIndex];
			return addOnBlueprint[addOnIndex].Detail().Data();
		}

		return null;
	}

	public AddOnData RandomGarnish()
	{
		if (availableGarnishes.Count > 0) {
			int garnisheIndex = UnityEngine.Random.Range(0, availableGarnishes.Count);
			int addOnIndex = availableGarnishes [garnisheIndex];
			return addOnBlueprint[addOnIndex].Detail().Data();
		}
		
		return null;
	}

	public void SetAvailableAddOns(List<int> available)
	{
		availableAddOns = available;

		availableCondiments = new List<int>();
		availableGarnishes = new List<int>();
		// Each entry is an index into addOnBlueprint; blueprints of any other type land in neither
		// list.
		foreach (int addOnIndex in available) {
			if (addOnBlueprint[addOnIndex].type == AddOnType.Condiment) {
				availableCondiments.Add(addOnIndex);
			} else if (addOnBlueprint[addOnIndex].type == AddOnType.Garnish) {
				availableGarnishes.Add(addOnIndex);
			}
		}
	}

	public bool AreCondimentsAvailable()
	{
		return availableCondiments.Count > 0;
	}

	public bool AreGarnishesAvailable()
	{
		return availableGarnishes.Count > 0;
	}
}
