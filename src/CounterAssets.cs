/*
 * Holds counter asset data per level, with level 1 stored at index 0.
 */
using UnityEngine;
using Lanretor.AssetLocation;

public class CounterAssets : ScriptableObject {
    [SerializeField] private CounterAsset[] assets;

    public CounterAsset CounterAssetForLevel(int level) {
        return assets[level - 1];
    }
}
