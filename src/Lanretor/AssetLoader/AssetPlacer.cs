/*
 * ReplaceAssets asks AssetLoader for the bundle of each entry in assets and counts the callbacks
 * down. On the last callback it calls Place for every index, matching assets[i] to the i-th
 * renderer; subclasses override Place to target other components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// Loads the bundles of its assets and puts each asset on its sprite renderer, then reports back.
	/// </summary>
	public class AssetPlacer : MonoBehaviour
	{
		[SerializeField]
		private List<Lanretor.AssetLocation.AssetLocation> assets = new List<Lanretor.AssetLocation.AssetLocation>();

		[SerializeField]
		private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

		public void ReplaceAssets(Action onDone = null)
		{
			int pending = assets.Count;
			if (pending == 0)
			{
				Finish(onDone);
				return;
			}
			foreach (Lanretor.AssetLocation.AssetLocation location in assets)
			{
				AssetLoader.Instance.LoadAssetBundle(location.assetBundleName, bundleName =>
				{
					// Callbacks never run inside the loop, because Load always yields first, so
					// pending reaches zero only after every request is made.
					pending--;
					if (pending == 0)
					{
						Finish(onDone);
					}
				});
			}
		}

		private void Finish(Action onDone)
		{
			for (int i = 0; i < assets.Count; i++)
			{
				Place(i, assets[i].assetName);
			}
			if (onDone != null)
			{
				onDone();
			}
		}

		protected virtual void Place(int index, string assetName)
		{
			spriteRenderers[index].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(assetName);
		}
	}
}
