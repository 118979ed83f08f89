/*
 * Holds per-level dispenser and tap asset sets, and picks one of each from a DispenserLevelList to
 * form a DispenserDetail.
 */
using UnityEngine;

using Lanretor.AssetLocation;

[System.Serializable]
public class DispenserBlueprint {
    public DispenserAssets[] dispensers;
    public TapAssets[] taps;

    public DispenserBlueprint() { }

    /// <summary>
    /// Levels are 1-based: capacity level 1 selects dispensers[0] and fill-rate level 2 selects
    /// taps[1]. A level of 0, or one above the array length, throws IndexOutOfRangeException.
    /// </summary>
    public DispenserDetail DetailForLevel(DispenserLevelList list) {
        DispenserDetail d = new DispenserDetail();

        DispenserAssets dispenserLocation = this.dispensers[list.capacityLevel-1];
        
        d.dispenserAssets = dispenserLocation;
        d.tapAssets = this.taps[list.fillRateLevel-1];
        return d;
	}

    [System.Serializable]
    public class DispenserFillValue {
        public FillLevel fillKey;
        public Sprite sprite;

        public DispenserFillValue() { }
    }
}

[System.Serializable]
public class DispenserAssets : BundleLocation {
    public string frontSprite;
    public string backSprite;
    public string fullSprite;
    public string halfSprite;
    public string nearEmptySprite;
    public string fullSpriteTop;
    public string halfSpriteTop;
    public string nearEmptySpriteTop;

    public DispenserAssets() { }
}

[System.Serializable]
public class TapAssets : BundleLocation {
    public TapAssetPair[] pairs;
    
    public TapAssets() { }
}

[System.Serializable]
public class TapAssetPair {
    public string upSprite;
    public string downSprite;
    
    public TapAssetPair() { }
}
