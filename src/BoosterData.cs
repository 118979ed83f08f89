/*
 * Booster definitions. A BoosterDetail holds an amount range, a thumbnail and sprite locations.
 * Each call to its BoosterData method rolls a concrete amount and packs it, with key, index and
 * thumbnail, into a new BoosterData.
 */
using UnityEngine;

[System.Serializable]
public class BoosterData {
    public string key;
    public int index;
    public Lanretor.AssetLocation.AssetLocation thumbnail;
    public float price;

    public BoosterData(string key, int index, Lanretor.AssetLocation.AssetLocation location, float price) {        
        this.key = key;
        this.index = index;
        this.thumbnail = location;
        this.price = price;
    }
}

[System.Serializable]
public class BoosterDetail {
    public string unlockKey;
    public string key;
    public int index;
    public Range amountRange;
    public Lanretor.AssetLocation.AssetLocation thumbnail;
    public BoosterFillMap gemSprites;
    public BoosterBag boosterBag;

    public BoosterDetail() { }

    public BoosterData BoosterData () {
        // The +1 extends the draw one unit past max. The rolled amount is stored in BoosterData's
        // price field, so two calls can return different amounts.
        float amount = UnityEngine.Random.Range(this.amountRange.min, this.amountRange.max + 1);
        return new BoosterData(this.key, this.index, this.thumbnail, amount);
    }

    public string AssetForLevel(FillLevel level) {
        return gemSprites.AssetnameForLevel(level);
    }
}

[System.Serializable]
public class BoosterBag : Lanretor.AssetLocation.BundleLocation {
	public string backSprite;
    public string frontSprite;

    public BoosterBag() { }
}

[System.Serializable]
public class BoosterFillMap : Lanretor.AssetLocation.BundleLocation {
    public string full;
    public string half;
    public string nearempty;
    public string empty;
    
    public BoosterFillMap() { }

    /// <summary>
    /// Uses the same mapping as AddOnFillMap: any unmatched level returns the empty sprite name.
    /// </summary>
    public string AssetnameForLevel (FillLevel level) {
        if (level == FillLevel.Full) return this.full;
        if (level == FillLevel.Half) return this.half;
        if (level == FillLevel.NearEmpty) return this.nearempty;
        return this.empty;
    }
}
