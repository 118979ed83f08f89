/*
 * Builds a shop thumbnail as stacked Image children. Load looks up the key's positions, picks an
 * asset for each from the player's levels and requests every distinct asset bundle once.
 * DidLoadBundle then waits until each requested bundle has answered before LoadPairs creates the
 * images. The loading indicator runs from Load until LoadPairs finishes, or is stopped at once
 * when no bundle is needed. assetsToLoad, bundles and loadedBundles are shared by these steps and
 * rebuilt on each Load.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;

public class ShopThumbnailLoader : IndicatorLoad
{
	public ShopThumbnailList list;
	
	public string thumbnailToLoad;

	public List<Image> images;

	List<ShopThumbnailPair> assetsToLoad;

	List<string> bundles;
	List<string> loadedBundles;



	void Awake()
	{
		images = new List<Image>();
	}

	void Start()
	{
		StartIndicator();
	}

	public void Load(string key)
	{
		StartIndicator();
		// Earlier images are destroyed before the new set is chosen, so repeated Load calls do not
		// stack thumbnails.
		Unload();

		assetsToLoad = new List<ShopThumbnailPair>();

		ShopThumbnailData data = list.DataForKey (key);
		if (data != null) {
			// With useValues, a position shows its first asset only once the player's level for
			// levelKey reaches levelValue; for example, level 2 with levelValue 3 shows nothing.
			if (data.useValues) {
				foreach (ShopThumbPosition position in data.positions) {
					if (position.levelKey != null && position.levelKey.Length > 0) {
						int level = PlayerData.Instance.LevelForKey(position.levelKey);
						if (level >= position.levelValue) {
							string assetKey = position.assetKeys[0];
							if (assetKey != null && assetKey.Length > 0) {
								ShopThumbnailAsset asset = list.AssetForKey(assetKey);
								if (asset != null) {
									ShopThumbnailPair pair = new ShopThumbnailPair(asset, position);
									assetsToLoad.Add(pair);
								}
							}
						}
					}
				}
			} else {
				foreach (ShopThumbPosition position in data.positions) {
					if (position.levelKey != null && position.levelKey.Length > 0) {
						int level = PlayerData.Instance.LevelForKey(position.levelKey);
						// The level picks the asset: level 1 uses assetKeys[0], level 3 uses
						// assetKeys[2]; level 0 (not bought) shows none.
						string assetKey = level > 0 ? position.assetKeys[level - 1] : null;
						if (assetKey != null && assetKey.Length > 0) {
							ShopThumbnailAsset asset = list.AssetForKey(assetKey);
							if (asset != null) {
								ShopThumbnailPair pair = new ShopThumbnailPair(asset, position);
								assetsToLoad.Add(pair);
							}
						}
					}
				}
			}



			bundles = new List<string>();
			loadedBundles = new List<string>();

			foreach(ShopThumbnailPair pair in assetsToLoad) {
				string bundle = pair.asset.assetBundleName;
				// Several pairs can share a bundle, and listing it once keeps one request per
				// bundle.
				if (!bundles.Contains(bundle)) {
					bundles.Add(bundle);
				}
			}
			
			foreach(string bundle in bundles) {
				AssetLoader.Instance.LoadAssetBundle(bundle, DidLoadBundle);
			}
			// With no bundle requested no callback comes, so the indicator is stopped here.
			if (bundles.Count == 0) {
				StopIndicator();
			}
		}
	}

	
	public void Unload()
	{
		foreach(Image image in images) {
			Destroy(image.gameObject);
		}

		images.Clear();
	}
	
	void DidLoadBundle(string bundle)
	{
		// A repeated callback for the same bundle is counted once, so the counts match only when
		// every distinct bundle has loaded.
		if (! loadedBundles.Contains(bundle)) {
			loadedBundles.Add(bundle);
		}
		
		if (bundles.Count == loadedBundles.Count) {
			LoadPairs();
		}
	}
	
	void LoadPairs()
	{
		foreach(ShopThumbnailPair pair in assetsToLoad) {
			GameObject go = new GameObject(pair.asset.assetKey, typeof(Image));
			Image image = go.GetComponent<Image>();

			image.sprite = AssetLoader.Instance.ObjectForKey<Sprite> (pair.asset.assetName, typeof(Sprite));

			image.SetNativeSize();
			images.Add(image);


			// White on the position means no override, so the asset's own color is used.
			if (pair.position.colorKey == Color.white) {
				image.color = pair.asset.color;
			} else {
				image.color = pair.position.colorKey;
			}

			go.transform.SetParent(transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = pair.position.position;
			go.transform.localRotation = Quaternion.Euler(pair.position.rotation);
		}

		StopIndicator();
	}
	
	class ShopThumbnailPair
	{
		public ShopThumbnailAsset asset;
		public ShopThumbPosition position;
	
		public ShopThumbnailPair(ShopThumbnailAsset asset, ShopThumbPosition position)
		{
			this.asset = asset;
			this.position = position;
		}
	}
}
