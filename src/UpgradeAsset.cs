/*
 * Holds one asset location per upgrade level, indexed from zero.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[System.Serializable]
public class UpgradeAsset {

	public AssetLocation[] upgradeSequence;

	public AssetLocation GetAssetLocationForLevel(int level)
	{
		return upgradeSequence[level];
    }
}
