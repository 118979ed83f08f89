/*
 * Maps a one-based level to an asset location for each of four table parts, each backed by its own
 * upgrade asset.
 */
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using UnityEngine;

public class TableAssets : ScriptableObject
{
    [SerializeField] private UpgradeAsset rackAsset;
    [SerializeField] private UpgradeAsset topAsset;
    [SerializeField] private UpgradeAsset legAsset;
    [SerializeField] private UpgradeAsset centerAsset;

    public AssetLocation RackAssetForLevel(int level)
    {
        // The level is one-based and is converted to a zero-based index, so level 1 asks for index
        // 0.
        return rackAsset.GetAssetLocationForLevel(level - 1);
    }

    public AssetLocation TopAssetForLevel(int level)
    {
        return topAsset.GetAssetLocationForLevel(level - 1);
    }

    public AssetLocation LegAssetForLevel(int level)
    {
        return legAsset.GetAssetLocationForLevel(level - 1);
    }

    public AssetLocation CenterAssetForLevel(int level)
    {
        return centerAsset.GetAssetLocationForLevel(level - 1);
    }
}
