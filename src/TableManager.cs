/*
 * Shows the table for the saved "TABLE_LEVEL". AssetsToLoad looks up the legs, top, rack and
 * center asset locations for that level and returns their bundle names. Load looks them up again
 * and assigns each sprite from the asset loader. Awake fixes the draw order of the four parts.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class TableManager : MonoBehaviour, IFrameLoad {

	[SerializeField] SpriteRenderer legs;
	[SerializeField] SpriteRenderer top;
	[SerializeField] SpriteRenderer rack;
	[SerializeField] SpriteRenderer center;

	[SerializeField] TableAssets tableAssets;

	AssetLocation legsLocation;
	AssetLocation topLocation;
	AssetLocation rackLocation;
	AssetLocation centerLocation;

	private void LoadTopAsset () {
		Sprite asset = AssetLoader.Instance.ObjectForKey<Sprite>(topLocation.assetName, typeof(Sprite));
		top.sprite = asset;
	}

	private void LoadLegAsset () {
		Sprite asset = AssetLoader.Instance.ObjectForKey<Sprite>(legsLocation.assetName, typeof(Sprite));
		legs.sprite = asset;
	}

	private void LoadRackAsset () {
		Sprite asset = AssetLoader.Instance.ObjectForKey<Sprite>(rackLocation.assetName, typeof(Sprite));
		rack.sprite = asset;
	}

	private void LoadCenterAsset () {
		Sprite asset = AssetLoader.Instance.ObjectForKey<Sprite>(centerLocation.assetName, typeof(Sprite));
		center.sprite = asset;
	}

	private void Awake() {
		// Back to front: legs 100, center 299, top 300, rack 301. The rack draws over the top, and
		// the center draws just beneath it.
		legs.sortingOrder = 100;
		top.sortingOrder = 300;
		rack.sortingOrder = 301;
		center.sortingOrder = 299;
	}

	/// <summary>
	/// Locations are looked up again here instead of reusing those from AssetsToLoad, so the
	/// sprites match the level stored when Load runs.
	/// </summary>
	public void Load() {

		int level = PlayerData.Instance.LevelForKey("TABLE_LEVEL");

        legsLocation = tableAssets.LegAssetForLevel(level);
        topLocation = tableAssets.TopAssetForLevel(level);
        rackLocation = tableAssets.RackAssetForLevel(level);
		centerLocation = tableAssets.CenterAssetForLevel(level);

        // Each call sets a separate renderer, so their order does not matter.
        LoadTopAsset();
        LoadLegAsset();
        LoadRackAsset();
		LoadCenterAsset();
	}

    /// <summary>
    /// This also caches all four locations. The returned list holds the bundle names of all four.
    /// </summary>
    public List<string> AssetsToLoad() {

		int level = PlayerData.Instance.LevelForKey("TABLE_LEVEL");

        legsLocation = tableAssets.LegAssetForLevel(level);
        topLocation = tableAssets.TopAssetForLevel(level);
        rackLocation = tableAssets.RackAssetForLevel(level);
		centerLocation = tableAssets.CenterAssetForLevel(level);

        // The list is in legs, top, rack, center order, and repeated bundle names are not removed.
        List<string> assets = new List<string> { legsLocation.assetBundleName, topLocation.assetBundleName, rackLocation.assetBundleName, centerLocation.assetBundleName };
		return assets;
	}
}
