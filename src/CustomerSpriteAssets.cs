/*
 * Builds one key table per customer sprite part when the asset is enabled and answers typed
 * lookups through one shared generic helper, so each part's finder is a one-line call with its own
 * table and type. RandomSpriteData in CustomerPreset calls these finders with keys drawn from
 * preset arrays.
 */
using UnityEngine;
using System.Collections;

public class CustomerSpriteAssets : ScriptableObject {
	[SerializeField] private HairSpriteAsset[] hairAssets;
	/// <summary>
	/// Filled only by OnEnable; the finders read these tables, so OnEnable must have run first.
	/// </summary>
	private Hashtable hairAssetTable;
	[SerializeField] private HeadgearSpriteAsset[] headgearAssets;
	private Hashtable headgearAssetTable;
	[SerializeField] private EarSpriteAsset[] earAssets;
	private Hashtable earAssetTable;
	[SerializeField] private HeadSpriteAsset[] headAssets;
	private Hashtable headAssetTable;
	[SerializeField] private EyesSpriteAsset[] eyesAssets;
	private Hashtable eyesAssetTable;
	[SerializeField] private MouthSpriteAsset[] mouthAssets;
	private Hashtable mouthAssetTable;
	[SerializeField] private BodySpriteAsset[] bodyAssets;
	private Hashtable bodyAssetTable;
	[SerializeField] private OutfitSpriteAsset[] outfitAssets;
	private Hashtable outfitAssetTable;

	void OnEnable() {
		hairAssetTable = new Hashtable();
		// Add throws on a duplicate key, so keys must be unique within each part list; different
		// parts may reuse a key because each has its own table.
		foreach(HairSpriteAsset asset in hairAssets) { hairAssetTable.Add(asset.key, asset); }

		headgearAssetTable = new Hashtable();
		foreach(HeadgearSpriteAsset asset in headgearAssets) { headgearAssetTable.Add(asset.key, asset); }

		earAssetTable = new Hashtable();
		foreach(EarSpriteAsset asset in earAssets) { earAssetTable.Add(asset.key, asset); }

		headAssetTable = new Hashtable();
		foreach(HeadSpriteAsset asset in headAssets) { headAssetTable.Add(asset.key, asset); }

		eyesAssetTable = new Hashtable();
		foreach(EyesSpriteAsset asset in eyesAssets) { eyesAssetTable.Add(asset.key, asset); }

		mouthAssetTable = new Hashtable();
		foreach(MouthSpriteAsset asset in mouthAssets) { mouthAssetTable.Add(asset.key, asset); }

		bodyAssetTable = new Hashtable();
		foreach(BodySpriteAsset asset in bodyAssets) { bodyAssetTable.Add(asset.key, asset); }

		outfitAssetTable = new Hashtable();
		foreach(OutfitSpriteAsset asset in outfitAssets) { outfitAssetTable.Add(asset.key, asset); }
	}

	private T FindObjectWithType<T>(Hashtable table, string key) where T : SpriteAsset {
		// The null check comes first because Hashtable throws on a null key; a null or unknown key
		// returns null.
		if(key != null && table.Contains(key)) {
			// The cast assumes the table holds T; a table of another part type would throw on a
			// found key.
			return (T)table[key];
		}

		return null;
	}

	/// <summary>
	/// Each finder pairs a table with its type, so FindHairWithKey searches only hair assets.
	/// </summary>
	public HairSpriteAsset FindHairWithKey(string key) { return FindObjectWithType<HairSpriteAsset>(hairAssetTable, key); }
	public HeadgearSpriteAsset FindHeadgearWithKey(string key) { return FindObjectWithType<HeadgearSpriteAsset>(headgearAssetTable, key); }
	public EarSpriteAsset FindEarsWithKey(string key) { return FindObjectWithType<EarSpriteAsset>(earAssetTable, key); }
	public HeadSpriteAsset FindHeadWithKey(string key) { return FindObjectWithType<HeadSpriteAsset>(headAssetTable, key); }
	public EyesSpriteAsset FindEyesWithKey(string key) { return FindObjectWithType<EyesSpriteAsset>(eyesAssetTable, key); }
	public MouthSpriteAsset FindMouthWithKey(string key) { return FindObjectWithType<MouthSpriteAsset>(mouthAssetTable, key); }
	public BodySpriteAsset FindBodyWithKey(string key) { return FindObjectWithType<BodySpriteAsset>(bodyAssetTable, key); }
	public OutfitSpriteAsset FindOutfitWithKey(string key) { return FindObjectWithType<OutfitSpriteAsset>(outfitAssetTable, key); }
}
