// Names the asset bundle that holds a set of assets.
using System;

namespace Lanretor.AssetLocation
{
	[Serializable]
	public class BundleLocation
	{
		public string assetBundleName;
	}
}
