/*
 * Add-on data in three stages. An AddOnDetailBlueprint holds per-level UpgradeString values and
 * resolves them into an AddOnDetail with fixed AddOnParameters, using either the player's saved
 * levels or a given AddOnLevels. AddOnDetail.Data then copies the price, patience refill, discard
 * cost, type and index into a small AddOnData, which CupData.AddAddOn sums into a cup's totals.
 * The remaining classes map fill levels and box positions to asset names within a bundle location.
 */
using UnityEngine;

[System.Serializable]
public class AddOnData {
	public float price;
	public float patienceRefill;
	public float discardCost;
	public int index;
    public string key;
    public AddOnType type;

    public AddOnData(string key, int index, AddOnType type, float price, float patienceRefill, float discardCost) {
        this.key = key;
        this.index = index;
        this.price = price;
        this.patienceRefill = patienceRefill;
        this.discardCost = discardCost;
        this.type = type;
    }
}

[System.Serializable]
public class AddOnDetail {
    public string key;
	public int index;
    public AddOnType type;
    public Lanretor.AssetLocation.AssetLocation thumbnail;
    public AddOnParameters parameters;
    public AddOnFillMap fillSprites;
    public Vector2 rectOffset;
    public Vector2 rectSize;

    public AddOnDetail() { }

    public AddOnData CurrentData () {
        return null;
    }

    /// <summary>
    /// Builds a new AddOnData from the resolved parameters on every call. Restock time, capacity
    /// and restock cost are not carried into the result.
    /// </summary>
    public AddOnData Data() {
        Sprite s = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(this.thumbnail.assetBundleName, typeof(Sprite));
        return new AddOnData (key, index, type, parameters.price, parameters.patienceRefill, parameters.discardCost);
    }

    public string AssetForLevel(FillLevel level) {
        return fillSprites.AssetnameForLevel(level);
    }
}

[System.Serializable]
public class AddOnParameters {
    public float price;
    public float patienceRefill;
    public float restockTime;
    public float capacity;
    public float discardCost;
    public float restockCost;
    
    public AddOnParameters(float price, float patienceRefill, float restockTime, float capacity, float discardCost, float restockCost) {
        this.price = price;
        this.patienceRefill = patienceRefill;
        this.restockTime = restockTime;
        this.capacity = capacity;
        this.discardCost = discardCost;
        this.restockCost = restockCost;
    }
}

[System.Serializable]
public class AddOnKeys {
    public string unlockKey;
    public string priceLevelKey;
    public string restockLevelKey;
    public string capacityLevelKey;

    public AddOnKeys() { }
}

[System.Serializable]
public class AddOnBottle : Lanretor.AssetLocation.BundleLocation {
    public string backSprite;
    public string capSprite;

    public AddOnBottle() { }
}

[System.Serializable]
public class AddOnBox : Lanretor.AssetLocation.BundleLocation {
    public string[] positions;

    public AddOnBox() { }

    /// <summary>
    /// Indexes positions directly, so an index outside the array throws IndexOutOfRangeException.
    /// </summary>
    public string GetBoxForIndex (int index) {
        return positions[index];
    }
}

[System.Serializable]
public class AddOnDetailBlueprint {
    public string key;
	public int index;
    public AddOnType type;
    public Lanretor.AssetLocation.AssetLocation thumbnail;
    public UpgradeString price;
    public UpgradeString patienceRefill;
    public UpgradeString restockTime;
    public UpgradeString capacity;
    public float discardCost;
    public float restockCost;
    public AddOnKeys keys;
    public AddOnFillMap fillSprites;
    public Vector2 rectOffset;
    public Vector2 rectSize;

    public AddOnDetailBlueprint() { }

    /// <summary>
    /// Reads three upgrade levels from PlayerData through the keys in keys and evaluates each
    /// UpgradeString at its level. Price and patience refill both follow the price level, restock
    /// time follows the restock level and capacity follows the capacity level. Discard cost and
    /// restock cost are copied unchanged.
    /// </summary>
    public AddOnDetail Detail () {
        AddOnDetail d = new AddOnDetail();
        
        int pl = PlayerData.Instance.LevelForKey(this.keys.priceLevelKey);
        int rl = PlayerData.Instance.LevelForKey(this.keys.restockLevelKey);
        int cl = PlayerData.Instance.LevelForKey(this.keys.capacityLevelKey);
        
        d.key = this.key;
        d.index = this.index;
        d.thumbnail = this.thumbnail;
        d.type = this.type;
        d.rectOffset = this.rectOffset;
        d.rectSize = this.rectSize;

        d.parameters = new AddOnParameters(this.price.GetFloatForLevel(pl), this.patienceRefill.GetFloatForLevel(pl), this.restockTime.GetFloatForLevel(rl), 
            this.capacity.GetFloatForLevel(cl), this.discardCost, this.restockCost);
        d.fillSprites = this.fillSprites;
        return d;
    }

    /// <summary>
    /// Uses the same level-to-field mapping as the parameterless overload, with patience refill
    /// again following priceLevel. The levels come from the argument, and nothing is read from
    /// PlayerData.
    /// </summary>
    public AddOnDetail Detail (AddOnLevels levels) {
        AddOnDetail d = new AddOnDetail();

        d.key = this.key;
        d.index = this.index;
        d.thumbnail = this.thumbnail;
        d.type = this.type;
        d.rectOffset = this.rectOffset;
        d.rectSize = this.rectSize;
        d.parameters = new AddOnParameters(this.price.GetFloatForLevel(levels.priceLevel), this.patienceRefill.GetFloatForLevel(levels.priceLevel), this.restockTime.GetFloatForLevel(levels.restockLevel), 
            this.capacity.GetFloatForLevel(levels.capacityLevel), this.discardCost, this.restockCost);
        d.fillSprites = this.fillSprites;
        
        return d;
    }
}

[System.Serializable]
public class AddOnFillMap : Lanretor.AssetLocation.BundleLocation {
    public string full;
    public string half;
    public string nearempty;
    public string empty;
    
    public AddOnFillMap() { }

	/// <summary>
	/// Any level other than Full, Half or NearEmpty falls through to the empty sprite name.
	/// </summary>
	public string AssetnameForLevel (FillLevel level) {
        if (level == FillLevel.Full) return this.full;
        if (level == FillLevel.Half) return this.half;
        if (level == FillLevel.NearEmpty) return this.nearempty;
        return this.empty;
    }
}
