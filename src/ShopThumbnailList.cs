/*
 * Looks up entries in two public lists by linear search on their key field, returning the first
 * match or null.
 */
using UnityEngine;
using System.Collections.Generic;


public class ShopThumbnailList : ScriptableObject
{
    // MARK: Properties
    public List<ShopThumbnailAsset> assets;
    public List<ShopThumbnailData> thumbs;

    // MARK: Accessors

    public ShopThumbnailData DataForKey(string key)
    {
        // With repeated keys, only the first entry in list order can be found.
        foreach (ShopThumbnailData data in this.thumbs)
        {
            if (data.dataKey == key)
                return data;
        }
        return null;
    }

    public ShopThumbnailAsset AssetForKey(string key)
    {
        foreach (ShopThumbnailAsset asset in this.assets)
        {
            if (asset.assetKey == key)
                return asset;
        }
        return null;
    }
}
