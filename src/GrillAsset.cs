/*
 * Serializable data naming a grill and its grate asset on top of BundleLocation.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class GrillAsset : BundleLocation {
	public string grillAssetName;
	public string grateAssetName;
}
