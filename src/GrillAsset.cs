using System;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.DownloadManager;

[Serializable]
public class GrillAsset : BundleLocation {
	public string grillAssetName;
	public string grateAssetName;
}
