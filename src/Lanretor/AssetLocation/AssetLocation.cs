using System;

namespace Lanretor.AssetLocation
{
	/// <summary>
	/// Names one asset and the asset bundle that holds it.
	/// </summary>
	[Serializable]
	public class AssetLocation : BundleLocation
	{
		public string assetName;

		public AssetLocation()
		{
		}

		public AssetLocation(string assetBundleName, string assetName)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
		}
	}
}
