/*
 * Builds the scene for the venue stored under "VENUE_ACTIVE". For four categories (arrival,
 * duration, patience, tip) it reads the saved level and maps it to groups of upgrade items. It
 * spawns one sprite per item behind the scene, then sets the background and music. AssetsToLoad
 * follows the same level-to-group mapping to list the background and group bundle names. The
 * levels table remembers the highest level built per key, so a repeated Load adds items only when
 * a level rises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class VenueManager : MonoBehaviour, IFrameLoad {

    [SerializeField] VenueUpgradeList upgradeList;
    [SerializeField] VenueList venueList;

    /// <summary>
    /// Upgrades are built only when GetCurrentVenue returns 1 or less.
    /// </summary>
    static int MAX_VENUE_LEVEL = 1;

    Hashtable levels;
    public SpriteRenderer backgroundImage;

    void Awake() {
        levels = new Hashtable();
    }

    public void SetVenue(VenueData data) {
        backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.background.assetName, typeof(Sprite));

        if (data.music != null) {
            // Only the clip, start time and looping are set here; playback is not started.
            BGMPlayer.Instance.bgmSource.clip = data.music;
            BGMPlayer.Instance.bgmSource.time = 0;
            BGMPlayer.Instance.bgmSource.loop = true;
        }
    }

    public void Load() {

		int currentVenue = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		int duration = PlayerData.Instance.LevelForKey("DURATION_VENUE"+currentVenue);
		int patience = PlayerData.Instance.LevelForKey("PATIENCE_VENUE"+currentVenue);
		int tip = PlayerData.Instance.LevelForKey("TIP_VENUE"+currentVenue);
		int arrival = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE"+currentVenue);

		// The gate uses GetCurrentVenue, while the level keys use the "VENUE_ACTIVE" value.
		if (PlayerData.Instance.GetCurrentVenue() <= MAX_VENUE_LEVEL) {
	        var levelHash = new Hashtable();
			// Keys join the category and the venue; for example, venue 1 gives "arrival1" and
			// "tip1".
			levelHash.Add("arrival"+currentVenue, arrival);
			levelHash.Add("duration"+currentVenue, duration);
			levelHash.Add("patience"+currentVenue, patience);
			levelHash.Add("tip"+currentVenue, tip);

			foreach (string key in levelHash.Keys) {

				int level = (int) levelHash[key];

				// For example, with a cached "tip1" of 2, a stored level of 2 is skipped. A stored
				// level of 3 is cached and adds level 3's items; items already spawned stay.
				if (levels.Contains(key) && (int) levels[key] >= level) {
					continue;
				} else {
					levels[key] = level;
				}

				VenueUpgradeCategory category = upgradeList.CategoryForKey(key);
				VenueGroupCollection collection = category.CollectionForIndex(level);

				// A level with no collection adds nothing.
				if (collection != null) {
					foreach (string groupKey in collection.groupNames) {
						VenueUpgradeGroup group = upgradeList.GroupForKey(groupKey);
						foreach (VenueUpgradeItem item in group.items) {
							AddVenueUpgradeItem(item);
						}
					}
				}
			}
		}

		// Items are drawn at -500 plus their drawOrder, so items with a positive drawOrder draw
		// above this background.
		backgroundImage.sortingOrder = -500;

		VenueData[] venues = GameManager.Instance.GetVenueList();
		int current = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		// The venue array is indexed directly by the active venue value.
		SetVenue(venues[current]);
	}

	void AddVenueUpgradeItem(VenueUpgradeItem item) {

		// Each item becomes a new object named after its asset, with its transform set relative to
		// this manager.
		GameObject sprite = new GameObject(item.assetName, typeof(SpriteRenderer));
		sprite.transform.SetParent(transform);
		sprite.transform.localPosition = item.position;
		sprite.transform.localRotation = Quaternion.Euler(item.rotation);
		sprite.transform.localScale = item.scale;

		SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
		renderer.sortingOrder = -500 + item.drawOrder;
	    renderer.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.assetName, typeof(Sprite));
	}

    public List<string> AssetsToLoad() {

		List<string> assets = new List<string>();

		int currentVenue = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");

		if (PlayerData.Instance.GetCurrentVenue() <= MAX_VENUE_LEVEL) {
			// The background bundle comes first, then one bundle per group. Unlike Load, the
			// levels cache is ignored, and repeated names are kept.
			assets.Add(venueList.GetVenueForIndex(currentVenue).background.assetBundleName);
            var duration = PlayerData.Instance.LevelForKey("DURATION_VENUE"+currentVenue);
            var patience = PlayerData.Instance.LevelForKey("PATIENCE_VENUE"+currentVenue);
    		var tip = PlayerData.Instance.LevelForKey("TIP_VENUE"+currentVenue);
            var arrival = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE"+currentVenue);
            var levelHash = new Hashtable();
			levelHash.Add("arrival"+currentVenue, arrival);
			levelHash.Add("duration"+currentVenue, duration);
			levelHash.Add("patience"+currentVenue, patience);
			levelHash.Add("tip"+currentVenue, tip);

			foreach (string key in levelHash.Keys) {

				int level = (int) levelHash[key];

				VenueUpgradeCategory category = upgradeList.CategoryForKey(key);
				VenueGroupCollection collection = category.CollectionForIndex(level);

				if (collection != null) {
					foreach (string groupKey in collection.groupNames) {
						VenueUpgradeGroup group = upgradeList.GroupForKey(groupKey);
						assets.Add(group.assetBundleName);
					}
				}
			}
		}
		return assets;
	}
}
