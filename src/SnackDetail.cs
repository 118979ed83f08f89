/*
 * Serialized configuration for one snack. It looks up price, cooking time and cook count per
 * upgrade level from UpgradeString tables, and builds a fresh uncooked SnackData at a given price
 * level. Restock cost and patience refill are flat values that ignore the level argument.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[System.Serializable]
public class SnackDetail {
    public string key;
    public string priceUpgradeKey;
    public string countUpgradeKey;
    public string cookingTimeKey;

    [SerializeField] private UpgradeString price;
    [SerializeField] private UpgradeString cookingTime;
    [SerializeField] private UpgradeString cookCount;
    [SerializeField] private float restockCost;
    [SerializeField] private float patienceRefill;

    public SnackBundle bundle;

    public void OnStart()
    {

    }

    /// <summary>
    /// The snack's patience comes from patienceRefill, and the snack always starts uncooked.
    /// </summary>
    public SnackData Data(int priceLevel) {
        var data = new SnackData();
        data.key = key;
        data.price = GetPriceForLevel(priceLevel);
        data.isCooked = false;
        data.patience = patienceRefill;
        return data;
    }

    public float GetPriceForLevel(int level) {
        return price.GetFloatForLevel(level);
    }

    public float GetRestockPriceForLevel(int level) {
        return restockCost;
    }

    public float GetCookingTimeForLevel(int level) {
        return cookingTime.GetFloatForLevel(level);
    }

    public int GetCookingCountForLevel(int level) {
        return cookCount.GetIntForLevel(level);
    }

    public float GetPatienceRefillForLevel(int level) {
        return patienceRefill;
    }

    [System.Serializable]
    public class SnackBundle : BundleLocation {
	    public string thumbnail;
	    public string uncookedSprite;
	    public string cookedSprite;
	    public string iconSprite;
	}
}
