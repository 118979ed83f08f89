/*
 * Creates and tracks the add-on stations (three bottled condiments and three boxed garnishes) that
 * the player has unlocked, based on levels read from PlayerData. AssetsToLoad lists the asset
 * bundles for unlocked add-ons that have not been created yet. Load then instantiates those
 * add-ons at their slots and reports the enabled slot indices to GameManager. Created makers are
 * kept in a Hashtable keyed by add-on key. The tutorial handler uses that table to toggle whether
 * each add-on can make items, and SaveAddons uses it to store per-venue usage counts. Awake must
 * run before either loading method, since both read the table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddOnManager : MonoBehaviour, IFrameLoad
{
    /// <summary>
    /// Slot parents indexed by position: 0 to 2 hold condiments and 3 to 5 hold garnishes, so the
    /// array needs at least six entries once every add-on is unlocked.
    /// </summary>
    [SerializeField] private Transform[] positions;
    /// <summary>
    /// Positions of the unlocked add-ons, rebuilt from empty on every Load call and handed to
    /// GameManager.
    /// </summary>
    private List<int> enabledAddOns;
    /// <summary>
    /// Maps add-on keys such as CONDIMENT_1 to their AddOnMaker; a key is added only when absent,
    /// so a repeated Load never creates a second maker for it.
    /// </summary>
    private Hashtable addOns;

    [SerializeField] private GameObject addOnPrefab;

    private void Awake()
    {
        addOns = new Hashtable();
    }

    void OnEnable()
    {
        Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    void OnDisable()
    {
        if(Inutil.Singleton<EventManager>.Instance!=null)
            Inutil.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    /// <summary>
    /// Handles the ActivateAddons tutorial event; a value that fails to parse as a bool leaves
    /// activate false, which disables that add-on.
    /// </summary>
    void DidReceiveTutorialActionEvent( TutorialActionEvent tutorialEvent)
    {
        if (tutorialEvent.eventKey == "ActivateAddons")
        {
            foreach(ActionKeyPair pair in tutorialEvent.table)
            {
                bool activate;
                bool.TryParse(pair.value, out activate);

                // An ALL pair sets every created add-on and ends the loop, so any pairs after it
                // in the same event are ignored.
                if(pair.key == "ALL")
                {
                    foreach (AddOnMaker addonMaker in addOns.Values)
                    {
                        addonMaker.canMake =  activate;
                    }
                    break;
                }
                else
                {
                    // A key that isn't loaded returns null from the table and is skipped.
                    AddOnMaker addon = (AddOnMaker)addOns[pair.key];
                    if (addon != null)
                        addon.canMake = activate;
                }
            }
        }
    }

    /// <summary>
    /// Each call checks all six add-ons: positions 0 to 2 are the bottled condiments, 3 and 4 are
    /// GARNISH_1 and GARNISH_3, and 5 is GARNISH_2.
    /// </summary>
    public void Load()
    {
        //get my addons to be loaded
        enabledAddOns = new List<int>();
        LoadAddon("CONDIMENT1_UNLOCK", "CONDIMENT1_LEVEL", "CONDIMENT1_CAPACITY", "CONDIMENT1_RESTOCK", "CONDIMENT_1", 0, true);
        LoadAddon("CONDIMENT2_UNLOCK", "CONDIMENT2_LEVEL", "CONDIMENT2_CAPACITY", "CONDIMENT2_RESTOCK", "CONDIMENT_2", 1, true);
        LoadAddon("CONDIMENT3_UNLOCK", "CONDIMENT3_LEVEL", "CONDIMENT3_CAPACITY", "CONDIMENT3_RESTOCK", "CONDIMENT_3", 2, true);
        LoadAddon("GARNISH1_UNLOCK", "GARNISH1_LEVEL", "GARNISH1_CAPACITY", "GARNISH1_RESTOCK", "GARNISH_1", 3, false);
        LoadAddon("GARNISH3_UNLOCK", "GARNISH3_LEVEL", "GARNISH3_CAPACITY", "GARNISH3_RESTOCK", "GARNISH_3", 4, false);
        LoadAddon("GARNISH2_UNLOCK", "GARNISH2_LEVEL", "GARNISH2_CAPACITY", "GARNISH2_RESTOCK", "GARNISH_2", 5, false);

        Inutil.Singleton<GameManager>.Instance.SetAvailableAddOns(enabledAddOns);
    }

    /// <summary>
    /// Returns the bundle names needed before Load can build new add-ons; once Load has created an
    /// add-on, its bundles are no longer listed.
    /// </summary>
    public List<string> AssetsToLoad()
    {
        List<string> newList = new List<string>();

        BundlesToLoad(newList, "CONDIMENT1_UNLOCK", "CONDIMENT1_LEVEL", "CONDIMENT1_CAPACITY", "CONDIMENT1_RESTOCK", "CONDIMENT_1", true);
        BundlesToLoad(newList, "CONDIMENT2_UNLOCK", "CONDIMENT2_LEVEL", "CONDIMENT2_CAPACITY", "CONDIMENT2_RESTOCK", "CONDIMENT_2", true);
        BundlesToLoad(newList, "CONDIMENT3_UNLOCK", "CONDIMENT3_LEVEL", "CONDIMENT3_CAPACITY", "CONDIMENT3_RESTOCK", "CONDIMENT_3", true);
        BundlesToLoad(newList, "GARNISH1_UNLOCK", "GARNISH1_LEVEL", "GARNISH1_CAPACITY", "GARNISH1_RESTOCK", "GARNISH_1", false);
        BundlesToLoad(newList, "GARNISH2_UNLOCK", "GARNISH2_LEVEL", "GARNISH2_CAPACITY", "GARNISH2_RESTOCK", "GARNISH_2", false);
        BundlesToLoad(newList, "GARNISH3_UNLOCK", "GARNISH3_LEVEL", "GARNISH3_CAPACITY", "GARNISH3_RESTOCK", "GARNISH_3", false);

        return newList;
    }

    /// <summary>
    /// For each unlocked add-on not yet created, adds two names: its thumbnail bundle and the
    /// bundle of the bottle or box chosen by its price level, using the same lookups CreateAddOn
    /// makes.
    /// </summary>
    void BundlesToLoad(List<string> newList, string unlockKey, string levelKey, string capacityKey, string restockKey, string addOnKey, bool isBottled)
    {
        if(PlayerData.Instance.LevelForKey(unlockKey) > 0 && !addOns.ContainsKey(addOnKey))
        {
            // The LEVEL key feeds priceLevel, matching the constructor order of price, restock,
            // capacity.
            AddOnLevels levels = new AddOnLevels(PlayerData.Instance.LevelForKey(levelKey), PlayerData.Instance.LevelForKey(restockKey), PlayerData.Instance.LevelForKey(capacityKey));

            AddOnDetail detail = Inutil.Singleton<GameManager>.Instance.AddOnDetailForKey(addOnKey, levels);
            newList.Add(detail.thumbnail.assetBundleName);

            string priceBundle;
            if(isBottled)
            {
                AddOnBottle bottle = Inutil.Singleton<GameManager>.Instance.AddOnBottleForLevel(levels.priceLevel);
                priceBundle = bottle.assetBundleName;
            }
            else
            {
                AddOnBox box = Inutil.Singleton<GameManager>.Instance.AddOnBoxForLevel(levels.priceLevel);
                priceBundle = box.assetBundleName;
            }
            newList.Add(priceBundle);
        }
    }

    /// <summary>
    /// An add-on counts as unlocked when its unlock level is above zero; it is marked enabled on
    /// every Load, even if an earlier call created it.
    /// </summary>
    void LoadAddon(string unlockKey, string levelKey, string capacityKey, string restockKey, string addOnKey, int position, bool isBottled)
    {
        //if this add-on is unlocked
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0)
        {
            //if it isn't loaded then load it.
            if (!addOns.ContainsKey(addOnKey))
            {
                CreateAddOn(addOnKey, levelKey, capacityKey, restockKey, position, isBottled);
            }

            //mark it as enabled
            enabledAddOns.Add(position);
        }
    }

    /// <summary>
    /// Instantiates the prefab under its slot at local origin, gives it the bottle or box and the
    /// detail for its current levels, and registers it. It then restores how many of it have been
    /// used at the current venue.
    /// </summary>
    void CreateAddOn(string addOnKey, string levelKey, string capacityKey, string restockKey, int position, bool isBottled)
    {
        GameObject slot = GameObject.Instantiate(addOnPrefab);
        AddOnMaker slotMaker = slot.GetComponent<AddOnMaker>();

        Transform parent = positions[position];
        slotMaker.posIndex = position;
        slot.transform.SetParent(parent.transform);
        slot.transform.localPosition = Vector3.zero;
        slotMaker.posIndex = position;

        AddOnLevels levels = new AddOnLevels(PlayerData.Instance.LevelForKey(levelKey),
        PlayerData.Instance.LevelForKey(restockKey), PlayerData.Instance.LevelForKey(capacityKey));

        AddOnDetail detail = Inutil.Singleton<GameManager>.Instance.AddOnDetailForKey(addOnKey, levels);

        if(isBottled)
        {
            AddOnBottle bottle = Inutil.Singleton<GameManager>.Instance.AddOnBottleForLevel(levels.priceLevel);
            slotMaker.SetBottle(bottle);
        }
        else
        {
            AddOnBox box = Inutil.Singleton<GameManager>.Instance.AddOnBoxForLevel(levels.priceLevel);
            // Garnishes occupy positions 3 to 5, so subtracting 3 gives the box an index from 0 to
            // 2.
            slotMaker.SetBox(box, position-3);
        }

        slotMaker.SetAddOnDetail(detail);
        addOns.Add(addOnKey, slotMaker);

        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        // Usage is stored per venue, so venue 2 and CONDIMENT_1 give the key VENUE2_CONDIMENT_1;
        // SaveAddons writes to the same key.
        string venueAddonKey = "VENUE" + venueIndex + "_" + addOnKey;
        int addonsUsed = PlayerData.Instance.LevelForKey(venueAddonKey);
        slotMaker.SetUsed(addonsUsed);
    }

    /// <summary>
    /// Writes each created add-on's used count to PlayerData under the current venue's key; add-ons
    /// not created yet are left untouched.
    /// </summary>
    public void SaveAddons()
    {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        string[] addonKeys = { "GARNISH_1", "GARNISH_2", "GARNISH_3", "CONDIMENT_1", "CONDIMENT_2", "CONDIMENT_3" };
        //Store off the current addons for this place
        foreach (string addonKey in addonKeys)
        {
            if (addOns.ContainsKey(addonKey))
            {
                AddOnMaker addon = (AddOnMaker)addOns[addonKey];
                int addonsUsed = addon.UsedAddons();

                string venueAddonKey = "VENUE" + venueIndex + "_" + addonKey;
                PlayerData.Instance.SetKeyValue(venueAddonKey, addonsUsed);
            }
        }
    }
}
