/*
 * Serializable data adding arrays of normal and burning coal asset names to BundleLocation.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class CoalAsset : BundleLocation {
	public string[] normalCoalAssetName;	
	public string[] burningCoalAssetName;
}
