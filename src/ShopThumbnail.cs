/*
 * Serializable data for shop thumbnails. A ShopThumbnailData keyed by dataKey holds a list of
 * placements, each with a transform, layer, asset keys and a tint. ShopThumbnailAsset names one
 * asset by key, name and bundle, and its equality operators compare those three fields.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using TalnoRa.Constants;

using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

[System.Serializable]
public class ShopThumbnailData
{
    public string dataKey;
    public bool useValues;

    public List<ShopThumbPosition> positions;

    /// <summary>
    /// Creates the list here so AddPosition works on a freshly built instance.
    /// </summary>
    public ShopThumbnailData()
    {
        positions = new List<ShopThumbPosition>();
    }

    public void AddPosition(ShopThumbPosition newPosition)
    {

        positions.Add(newPosition);
    }
}

[System.Serializable]
public class ShopThumbPosition
{
    public string levelKey;
    public int value;
    public bool useValues;

    public int levelValue;

    public Vector3 position;
    public Vector3 rotation;
    public int layerNumber;
    /// <summary>
    /// Starts with capacity for one key.
    /// </summary>
    public List<string> assetKeys = new List<string> ( 1 );
    public Color colorKey = Color.white;
}

[System.Serializable]
public class ShopThumbnailAsset
{
    public string assetKey;
    public string assetName;
    public string assetBundleName;
    public Color color;

    public ShopThumbnailAsset(string assetKey, string assetName, string assetBundleName, Color color)
    {
        this.assetKey = assetKey;
        this.assetName = assetName;
        this.assetBundleName = assetBundleName;
        this.color = color;
    }

	/// <summary>
	/// Compares assetKey, assetName and assetBundleName only, so two assets that differ only in
	/// color compare equal. The object casts in the null check keep this operator from calling
	/// itself.
	/// </summary>
	public static bool operator == (ShopThumbnailAsset a, ShopThumbnailAsset b)
	{
		// If both are null, or both are same instance, return true.
		if (System.Object.ReferenceEquals(a, b)) {
			return true;
		}

		// If one is null, but not both, return false.
		if (((object) a == null) || ((object) b == null)) {
			return false;
		}

		// Return true if the fields match:
		return a.assetKey == b.assetKey && a.assetName == b.assetName && a.assetBundleName == b.assetBundleName;
	}

	/// <summary>
	/// Defined as the negation of == so the two operators always agree.
	/// </summary>
	public static bool operator != (ShopThumbnailAsset a, ShopThumbnailAsset b)
	{
		return !(a == b);
	}
}
