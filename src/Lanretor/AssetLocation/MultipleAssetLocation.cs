using System;
using System.Collections.Generic;

namespace Lanretor.AssetLocation
{
	/// <summary>
	/// A bundle and the names of several of its assets, each under a key.
	/// </summary>
	[Serializable]
	public class MultipleAssetLocation : BundleLocation
	{
		[Serializable]
		public class KeyedAsset
		{
			public string key;
			public string assetName;
		}

		public List<KeyedAsset> assets = new List<KeyedAsset>();

		public string AssetNameForKey(string key)
		{
			foreach (KeyedAsset asset in assets)
			{
				if (asset.key == key)
				{
					return asset.assetName;
				}
			}
			return null;
		}
	}
}
