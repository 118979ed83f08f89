/*
 * Builds the map when loading starts to finish. For each venue entry in the map asset list it
 * spawns a venue object and gives it its map data and venue data. It then spawns each loose
 * decoration sprite under this manager. spriteTable is created in Awake and read through
 * ListForKey, which adds an empty list for a key on first use.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {

	public GameObject mapVenuePrefab;
	public MapAssetList mapAssets;
	public Hashtable spriteTable;
	public VenueList venueList;
	public GameObject mapSpritePrefab;

	void OnEnable() {
		EventManager.Instance.AddListener<LoadingFinishStart>(DidFinishLoading);
	}

	void OnDisable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<LoadingFinishStart>(DidFinishLoading);
		}
	}

	void DidFinishLoading(LoadingFinishStart start) {
		// Builds from the serialized mapAssets list. Venues are spawned before loose sprites.
		LoadList(mapAssets);
	}

	void Awake() {
		spriteTable = new Hashtable();
	}

	List<SpriteRenderer> ListForKey(string key) {
		if (spriteTable.ContainsKey(key) == false) {
			spriteTable[key] = new List<SpriteRenderer>();
		}
		return (List<SpriteRenderer>) spriteTable[key];
	}

	void LoadList(MapAssetList list) {

		foreach (var venueData in list.venues) {
			MapVenue venue = Instantiate(mapVenuePrefab).GetComponent<MapVenue>();
			// Set this before LoadVenueData, because the venue reads parentManager.mapAssets while
			// building its fog sprites.
			venue.parentManager = this;
			VenueData data = venueList.GetVenueForIndex(venueData.venueValue);
			venue.LoadVenueData(venueData, data);
		}

		foreach (var spriteInstance in list.instances) {

			// The sprite's asset location is looked up by the instance key in the same asset list.
			AssetLocation location = mapAssets.AssetLocationForKey(spriteInstance.key);
			MapSprite sprite = Instantiate(mapSpritePrefab).GetComponent<MapSprite>();
			sprite.transform.SetParent(transform);
			sprite.LoadMapSprite(spriteInstance, location);
		}
	}
}
