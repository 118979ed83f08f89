/*
 * Holds map venue and sprite data, keying sprite locations on enable and finding venues by value.
 */
using UnityEngine;
using Lanretor.AssetLocation;
using System.Collections.Generic;
using System.Collections;

public class MapAssetList : ScriptableObject {
	public List<MapVenueData> venues;
	public List<MapSpriteInstance> instances;
	public List<MapSpriteData> spriteData;
	private Hashtable table;
	
	void OnEnable() {
		table = new Hashtable();
		foreach(MapSpriteData data in spriteData) {
			// Indexer assignment lets a later duplicate key overwrite an earlier one instead of
			// throwing.
			table[data.key] = data.sprite;
		}
	}
	
	public AssetLocation AssetLocationForKey(string key) {
		// An unknown key gives null.
		return (AssetLocation)table[key];
	}
	
	public MapVenueData DataForKey(int venueValue) {
		foreach(MapVenueData data in venues) {
			if(venueValue == data.venueValue) {
				return data;
			}
		}
		
		// A missing venue is created and appended, so later calls with the same value return that
		// record.
		MapVenueData newData = new MapVenueData();
		newData.venueValue = venueValue;
		venues.Add(newData);
		
		return newData;
	}
}
