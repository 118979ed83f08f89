/*
 * Holds grill asset data per level plus one coal asset shared by all levels.
 */
using UnityEngine;

using Lanretor.AssetLocation;

public class GrillAssets : ScriptableObject {
    [SerializeField] private GrillAsset[] assets;
    [SerializeField] private CoalAsset coalAsset;

    public GrillAsset GrillAssetForLevel(int level) {
        // Level is 1-based: level 1 reads assets[0].
        return assets[level - 1];
    }

    public CoalAsset GetCoalAsset() {
        return coalAsset;
    }
}
