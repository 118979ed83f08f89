/*
 * Extends the frame loader so it also loads the bundles that GameManager and UpgradeManager list,
 * alongside its own serialized list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor.AssetLoader;

public class GameFrameLoader : FrameLoader
{

	public override void FrameLoad (Action<FrameLoader> didLoad)
	{
		didLoadCallback = didLoad;
		List<string> assetBundles = GameManager.Instance.AssetsToLoad();
		List<string> upgradeAssets = UpgradeManager.Instance.AssetsToLoad();
		// The total is set before any load starts, so the callback fires only after all three
		// lists have reported back through DidLoadBundle.
		count = upgradeAssets.Count + assetBundles.Count + assetsToLoad.Count;

		foreach(string assetBundle in assetsToLoad)
		{
			AssetLoader.Instance.LoadAssetBundle(assetBundle, DidLoadBundle);			
		}

		foreach (string assetBundle in upgradeAssets)
		{
			AssetLoader.Instance.LoadAssetBundle(assetBundle, DidLoadBundle);			
		}

		foreach (string assetBundle in assetBundles)
		{
			AssetLoader.Instance.LoadAssetBundle(assetBundle, DidLoadBundle);			
		}
	}
}
