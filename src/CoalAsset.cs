using System;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.DownloadManager;

[Serializable]
public class CoalAsset : BundleLocation {
	/// <summary>
	/// Names for unlit and lit coals, kept as separate arrays.
	/// </summary>
	public string[] normalCoalAssetName;	
	public string[] burningCoalAssetName;
}
