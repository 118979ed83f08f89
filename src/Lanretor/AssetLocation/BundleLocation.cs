using System;

namespace Lanretor.AssetLocation
{
	/// <summary>
	/// Names the asset bundle that holds a set of assets.
	/// </summary>
	[Serializable]
	public class BundleLocation
	{
		public string assetBundleName;
	}
}
