/*
 * Indexes rune details by key and fills in each detail's sprite and price level once its asset
 * bundle is loaded. LoadAssets requests each detail's bundle with DidLoadBundle as the callback,
 * and that callback updates every detail sharing the bundle. Load performs the same update for all
 * details at once. RandomRune picks only among the first availableRunes entries of the array, a
 * count set through SetAvailableRunes.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class RuneAssets : ScriptableObject
{
    // MARK: Properties
    [SerializeField] private RuneDetail[] runeDetails;
    private Hashtable runeTable;

    private int availableRunes = 0;

    // MARK: Startup
    void OnEnable()
    {
        runeTable = new Hashtable();
        // A repeated key in runeDetails makes Hashtable.Add throw.
        foreach (RuneDetail detail in runeDetails)
            runeTable.Add(detail.key, detail);
    }

    // MARK: Handling
    public void LoadAssets()
    {
        foreach (RuneDetail detail in runeDetails)
        {
            // The bundle name is passed once per detail, so a bundle shared by several details is
            // requested several times.
            AssetLoader.Instance.LoadAssetBundle(detail.runeSprites.assetBundleName, DidLoadBundle);
        }
    }

    /// <summary>
    /// The list keeps one entry per detail, so it can hold the same bundle name more than once.
    /// </summary>
    public List<string> AssetBundles()
    {
        List<string> bundles = new List<string>();
        foreach (RuneDetail detail in runeDetails)
        {
            bundles.Add(detail.runeSprites.assetBundleName);
        }
        return bundles;
    }

    // MARK: Loading
    public void Load()
    {
        foreach (RuneDetail detail in runeDetails)
        {
            string assetName = detail.runeSprites.AssetNameForKey("rune_draggable");
            Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(assetName, typeof(Sprite));

            detail.currentSprite = sprite;
            // The price level is read from PlayerData at load time and is not refreshed
            // afterwards.
            detail.currentPriceLevel = PlayerData.Instance.LevelForKey(detail.qualityKey);
        }   
    }

    public void DidLoadBundle(string bundlename)
    {
        foreach (RuneDetail detail in runeDetails)
        {
            if (detail.runeSprites.assetBundleName == bundlename)
            {
                string assetName = detail.runeSprites.AssetNameForKey("rune_draggable");
                Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(assetName, typeof(Sprite));

                detail.currentSprite = sprite;
                detail.currentPriceLevel = PlayerData.Instance.LevelForKey(detail.qualityKey);
            }
        }
    }

    public RuneDetail RuneDetailForKey(string detailKey)
    {
        if (runeTable.ContainsKey(detailKey))
            return (RuneDetail)runeTable[detailKey];
        else
            return null;
    }

    public RuneDetail RandomRune()
    {
        if (this.availableRunes > 0)
        {
            // With int arguments Range excludes the upper bound, so index runs from 0 to
            // availableRunes - 1. availableRunes must not exceed the array length.
            int index = UnityEngine.Random.Range(0, this.availableRunes);
            return this.runeDetails[index];
        }
        else
        {
            return null; // should never happen
        }
    }

    // MARK: Mutation

    public void SetAvailableRunes(int available)
    {
        this.availableRunes = available;
    }

    public bool AreRunesAvailable()
    {
        return this.availableRunes > 0;
    }
}
