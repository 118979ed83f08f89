/*
 * Sets up the colour dispensers for the three keys in RED, YELLOW, BLUE order, each shown only
 * when the player's unlock level for it is above zero. AssetsToLoad names the bundles those
 * unlocked dispensers need. Load creates each dispenser once in its position slot, applies
 * parameters and details from its upgrade levels, and restores the fill used in the current venue.
 * It also collects each blueprint's fill key, and every mix of those keys that GameManager knows
 * is sent as the available fills. SaveFills writes each dispenser's used fill back under the
 * venue's key, and Awake must run before Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;

/// <summary>
/// Places the unlocked colour dispensers at their levels, tells GameManager which fills can be
/// ordered and saves how much each dispenser used.
/// </summary>
public class DispenserManager : MonoBehaviour, IFrameLoad
{
    [SerializeField] private Transform[] positions;
    [SerializeField] private GameObject dispenserPrefab;
    [SerializeField] private DispenserList dispenserList;
    [SerializeField] private DropArea fillTarget;

    /// <summary>
    /// Dispensers by key, created once and reused if Load runs again.
    /// </summary>
    private Hashtable dispensers;
    /// <summary>
    /// Rebuilt on each Load with the fill key of each unlocked dispenser, in key order.
    /// </summary>
    private List<short> baseFills;

    /// <summary>
    /// A key's index here is both its position slot and its blueprint index.
    /// </summary>
    private string[] dispenserKeys = new string[3] { "RED_DISP", "YELLOW_DISP", "BLUE_DISP" };

    private void Awake()
    {
        dispensers = new Hashtable();
    }

    public List<string> AssetsToLoad()
    {
        List<string> newList = new List<string>();

        foreach(string dispenserKey in dispenserKeys)
        {
            if(PlayerData.Instance.LevelForKey(dispenserKey + "_UNLOCK") > 0)
            {
                DispenserDetail detail = dispenserList.DispenserDetailForLevel(LevelListForKey(dispenserKey));
                newList.Add(detail.dispenserAssets.assetBundleName);
                newList.Add(detail.tapAssets.assetBundleName);
            }
        }

        return newList;
    }

    public void Load()
    {
        baseFills = new List<short>();
        for(int i = 0; i < dispenserKeys.Length; i++)
        {
            LoadDispenser(dispenserKeys[i], i);
        }

        Inutil.Singleton<GameManager>.Instance.SetAvailableFills(MixesForFills(baseFills));
    }

    DispenserLevelList LevelListForKey(string dispenserKey)
    {
        // Reads the four upgrade levels stored under the key plus a suffix, e.g.
        // "RED_DISP_CAPACITY".
        return new DispenserLevelList(PlayerData.Instance.LevelForKey(dispenserKey + "_LEVEL"),
            PlayerData.Instance.LevelForKey(dispenserKey + "_CAPACITY"),
            PlayerData.Instance.LevelForKey(dispenserKey + "_RESTOCK"),
            PlayerData.Instance.LevelForKey(dispenserKey + "_FILLRATE"));
    }

    void LoadDispenser(string dispenserKey, int position)
    {
        if(PlayerData.Instance.LevelForKey(dispenserKey + "_UNLOCK") > 0)
        {
            if(!dispensers.ContainsKey(dispenserKey))
            {
                CreateDispenser(dispenserKey, position);
            }

            Dispenser dispenser = (Dispenser)dispensers[dispenserKey];
            DispenserLevelList levels = LevelListForKey(dispenserKey);
            DispenserParameterBlueprint blueprint = dispenserList.BlueprintForIndex(position);
            dispenser.SetDispenserParams(blueprint.ParametersForLevelList(levels));
            dispenser.SetDispenserDetail(dispenserList.DispenserDetailForLevel(levels));

            int venueIndex = PlayerData.Instance.GetCurrentVenue();
            // Used fill is stored per venue, e.g. "VENUE2_RED_DISP" for venue 2.
            dispenser.SetUsedFill(PlayerData.Instance.LevelForKey("VENUE" + venueIndex + "_" + dispenserKey));

            baseFills.Add(blueprint.fillKey);
        }
    }

    void CreateDispenser(string dispenserKey, int position)
    {
        GameObject slot = GameObject.Instantiate(dispenserPrefab);
        Dispenser dispenser = slot.GetComponent<Dispenser>();

        slot.transform.SetParent(positions[position]);
        slot.transform.localPosition = Vector3.zero;
        dispenser.posIndex = position;
        dispenser.SetDropTarget(fillTarget);

        dispensers.Add(dispenserKey, dispenser);
    }

    /// <summary>
    /// Tries every nonempty subset of the fills as a bitmask and ORs its fill keys together; with
    /// fills 1 and 4, masks 1, 2 and 3 give 1, 4 and 5. A value is kept once, and only if
    /// GameManager's fill for it has that same value.
    /// </summary>
    List<short> MixesForFills(List<short> fills)
    {
        List<short> mixes = new List<short>();
        for(int mask = 1; mask < (1 << fills.Count); mask++)
        {
            short value = 0;
            for(int i = 0; i < fills.Count; i++)
            {
                if((mask & (1 << i)) != 0)
                {
                    value = (short)(value | fills[i]);
                }
            }

            if(!mixes.Contains(value) && Inutil.Singleton<GameManager>.Instance.FillForKey(value).FillValue == value)
            {
                mixes.Add(value);
            }
        }
        return mixes;
    }

    public void SaveFills()
    {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        foreach(string dispenserKey in dispenserKeys)
        {
            if(dispensers.ContainsKey(dispenserKey))
            {
                Dispenser dispenser = (Dispenser)dispensers[dispenserKey];
                PlayerData.Instance.SetKeyValue("VENUE" + venueIndex + "_" + dispenserKey, dispenser.UsedFills());
            }
        }
    }
}
