/*
 * Builds sprite file names for customer parts from a shared key. GetFilename combines the key with
 * a per-part name. Each subclass keeps its part names private and returns them through getters
 * that call it, while the Has checks read the raw fields. Because an empty name resolves to the
 * key itself, callers check the Has flag before using an optional accessory, earring, beard or
 * colorable layer.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class SpriteAsset : BundleLocation {
	public string key;
	public bool useAbsoluteFilename;

	/// <summary>
	/// A null or empty name always gives the bare key, whatever useAbsoluteFilename says.
	/// </summary>
	protected string GetFilename(string filename) {
		if(useAbsoluteFilename) {
			if(filename == null || filename.Length == 0) {
				return key;
			}

			// Absolute mode returns the name unchanged: "front" stays "front".
			return filename;
		}

		if(filename == null || filename.Length == 0) {
			return key;
		}

		// Otherwise the key prefixes the name: key "fox" and name "front" give "fox_front".
		return key + "_" + filename;
	}
}

[Serializable]
public class HairSpriteAsset : SpriteAsset {
	[SerializeField] private string hairFrontAsset;
	[SerializeField] private string hairFrontAccessoryAsset;
	[SerializeField] private string hairBackAsset;
	[SerializeField] private string hairBackAccessoryAsset;

	public string HairFrontAsset {
		get { return GetFilename(hairFrontAsset); }
	}

	public bool HasFrontAccessory {
		// Reads the raw field, since HairFrontAccessory would return the key for an empty entry
		// and never look missing.
		get { return hairFrontAccessoryAsset != null && hairFrontAccessoryAsset.Length > 0; }
	}

	public string HairFrontAccessory {
		get { return GetFilename(hairFrontAccessoryAsset); }
	}

	public string HairBackAsset {
		get { return GetFilename(hairBackAsset); }
	}

	public bool HasBackAccessory {
		get { return hairBackAccessoryAsset != null && hairBackAccessoryAsset.Length > 0; }
	}

	public string HairBackAccessory {
		get { return GetFilename(hairBackAccessoryAsset); }
	}
}

[Serializable]
public class HeadgearSpriteAsset : SpriteAsset {
	[SerializeField] private string headgearFrontAsset;
	[SerializeField] private string headgearBackAsset;
	public HeadgearType type;

	public string HeadgearFrontAsset {
		get { return GetFilename(headgearFrontAsset); }
	}

	public string HeadgearBackAsset {
		get { return GetFilename(headgearBackAsset); }
	}
}

[Serializable]
public class HeadSpriteAsset : SpriteAsset {
	[SerializeField] private string headAsset;

	public string HeadAsset {
		get { return GetFilename(headAsset); }
	}
}

[Serializable]
public class EarSpriteAsset : SpriteAsset {
	[SerializeField] private string earAsset;
	[SerializeField] private string earringAsset;

	public string EarAsset {
		get { return GetFilename(earAsset); }
	}

	public bool HasEarrings {
		get { return earringAsset != null && earringAsset.Length > 0; }
	}

	public string EarringAsset {
		get { return GetFilename(earringAsset); }
	}
}

[Serializable]
public class EyesSpriteAsset : SpriteAsset {
	/// <summary>
	/// Eye and eyebrow names are parallel arrays selected by one index.
	/// </summary>
	[SerializeField] private string[] eyeAssets;
	[SerializeField] private string[] eyebrowAssets;

	public int AssetCount {
		// Counts only eyeAssets; EyebrowAssetForIndex uses the same index, so eyebrowAssets needs
		// at least as many entries.
		get { return eyeAssets.Length; }
	}

	public string EyeAssetForIndex(int index) {
		return GetFilename(eyeAssets[index]);
	}

	public string EyebrowAssetForIndex(int index) {
		return GetFilename(eyebrowAssets[index]);
	}
}

[Serializable]
public class MouthSpriteAsset : SpriteAsset {
	[SerializeField] private string[] mouthAsset;
	[SerializeField] private string[] noseAsset;
	[SerializeField] private string beardAsset;
	[SerializeField] private string beardAccAsset;

	public int MouthAssetCount {
		get { return mouthAsset.Length; }
	}

	/// <summary>
	/// Mouth and nose arrays have separate counts and are indexed independently.
	/// </summary>
	public string MouthAssetForIndex(int index) {
		return GetFilename(mouthAsset[index]);
	}

	public int NoseAssetCount {
		get { return noseAsset.Length; }
	}

	public string NoseAssetForIndex(int index) {
		return GetFilename(noseAsset[index]);
	}

	public bool HasBeardAsset {
		get { return beardAsset != null && beardAsset.Length > 0; }
	}

	public string BeardAsset {
		get { return GetFilename(beardAsset); }
	}

	public bool HasBeardAccAsset {
		get { return beardAccAsset != null && beardAccAsset.Length > 0; }
	}

	public string BeardAccAsset {
		get { return GetFilename(beardAccAsset); }
	}
}

[Serializable]
public class BodySpriteAsset : SpriteAsset {
	[SerializeField] private string bodyAsset;

	public string BodyAsset {
		get { return GetFilename(bodyAsset); }
	}
}

[Serializable]
public class OutfitSpriteAsset : SpriteAsset {
	[SerializeField] private string outfitAsset;
	[SerializeField] private string colorableOutfitAsset;

	public string OutfitAsset {
		get { return GetFilename(outfitAsset); }
	}

	/// <summary>
	/// The colorable layer is optional, so HasColorable is the check to make before using
	/// ColorableOutfitAsset.
	/// </summary>
	public bool HasColorable {
		get { return colorableOutfitAsset != null && colorableOutfitAsset.Length > 0; }
	}

	public string ColorableOutfitAsset {
		get { return GetFilename(colorableOutfitAsset); }
	}
}
