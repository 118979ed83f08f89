/*
 * Maps a 1-based basin level to its bundle asset names, so level 1 reads assets[0] and level 0 is
 * out of range.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

public class BasinAssets : ScriptableObject
{

	[SerializeField]
	BasinAsset[] assets;

	public BasinAsset BasinAssetForLevel(int level)
	{
		return assets[level - 1];
	}
}

[System.Serializable]
public class BasinAsset : BundleLocation
{
	// Bundle
	public string frontAsset;
	public string backAsset;
	public string waterAsset;
}
