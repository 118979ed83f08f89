/*
 * Builds a key lookup over the serialized booster details when the asset is enabled. Random
 * boosters come from a front slice of the same array, whose length is set at runtime through
 * SetAvailableBoosters.
 */
using System;
using System.Collections;
using UnityEngine;

public class BoosterList : ScriptableObject {
	[SerializeField] private BoosterDetail[] boosterDetails;
	private Hashtable boosterTable;
	private int availableBoosters;
	
	void OnEnable() {
		boosterTable = new Hashtable();

		foreach(BoosterDetail detail in boosterDetails) {
			// Add throws on a duplicate key, so every detail key must be unique.
			boosterTable.Add(detail.key, detail);
		}
	}
	
	public BoosterDetail BoosterDetailForKey(string key) {
		if(boosterTable.ContainsKey(key))
			return (BoosterDetail)boosterTable[key];

		return null;
	}

	public BoosterDetail RandomBooster() {
		if(availableBoosters > 0) {
			// Integer Range excludes the upper bound: with 3 available, the index is 0, 1 or 2, so
			// only the first three entries can be picked.
			int index = UnityEngine.Random.Range(0, availableBoosters);
			return boosterDetails[index];
		}

		return null;
	}

	public void SetAvailableBoosters(int available) {
		availableBoosters = available;
	}

	public bool AreBoostersAvailable() {
		return availableBoosters > 0;
	}
}
