/*
 * Per cup-size layout and asset data. CupDetail describes the drop area, the add-on draw order and
 * the condiment positions. FillFillerData turns a fill percentage into a scale and position
 * interpolated from a table of keyframes. CupDetailAssetData maps fill, fill-top, add-on and rune
 * indices to sprite names in its bundle.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CupDetail {
	public CupSize cupSize;
	public string namePrefix;
	public Vector2 dropAreaOffset;
	public Vector2 dropAreaSize;
	public Vector3 dropPoint;
	public float dropHeight;

	[SerializeField] private List<int> addOnSorting;
	public CupDetailAssetData assetsLocation;
    public CupDetailAssetData thumbnailLocation;
	
	public List<string> condimentKeys;
	public List<CondimentFillData> condimentFillTables = new List<CondimentFillData>();

	public List<FillFillerData> progressFillTables = new List<FillFillerData>();

    public CupDetail() { }

	/// <summary>
	/// Maps an add-on index to its draw order; an index beyond addOnSorting throws.
	/// </summary>
	public int OrderForIndex(int index) {
		return this.addOnSorting[index];
	}
}

[System.Serializable]
public class FillFillerData {
	public List<ScaleFillerData> scaleFillers;
	public float min;
	public float max;

	public FillFillerData (List<ScaleFillerData> scaleFillers, float min, float max) {
		this.scaleFillers = scaleFillers;
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// Expects scaleFillers sorted by ascending ratio. It keeps the last keyframe at or below
	/// percent as prev and its successor as next, stops at the first ratio above percent, then
	/// lerps between the two. Example: ratios 0, 0.5 and 1 with percent 0.25 give prev 0, next 0.5
	/// and a blend of 0.5. A percent below the first ratio returns the first keyframe, one at or
	/// past the last returns the last, and an empty list returns null.
	/// </summary>
	public ScaleFillerData DataForPercent (float percent) {
		ScaleFillerData prev = null;
		ScaleFillerData next = null;
		for (int i = 0; i < scaleFillers.Count; i++) {
			ScaleFillerData d1 = null;
			ScaleFillerData d2 = null;
			d1 = scaleFillers[i];
			if (i+1 < scaleFillers.Count) d2 = scaleFillers[i + 1];
			if (d1.ratio > percent) {
				if (i == 0) {
					prev = scaleFillers[i];
					next = null;						
				}
				else {
					break;
				}
			}
			else {
				prev = d1;
				next = d2;
			}
		}

		if (next == null) return prev;
		if (prev == null) return next;

		float newRatio = (percent - prev.ratio) / (next.ratio - prev.ratio);
		Vector3 newScale = Vector3.Lerp(prev.scale, next.scale, newRatio);
		Vector3 newPos = Vector3.Lerp(prev.position, next.position, newRatio);
		// The result is a new keyframe whose ratio is the requested percent.
		return new ScaleFillerData (percent, newPos, newScale);
	}
}

[System.Serializable]
public class ScaleFillerData {
	public float ratio;
	public Vector3 scale;
	public Vector3 position;
	public ScaleFillerData (float ratio, Vector3 position, Vector3 scale) {
		this.ratio = ratio;
		this.position = position;
		this.scale = scale;
	}
}

[System.Serializable]
public class CondimentFillData {
	public string key;
	public List<Vector3> positions;

	public CondimentFillData(string key, List<Vector3> positions) {
		this.key = key;
		this.positions = positions;
	}
}

[System.Serializable]
public class CupDetailAssetData : Lanretor.AssetLocation.BundleLocation {
	public string frontSprite;
    public string backSprite;	
    public string topSprite;
	[SerializeField] private List<FillSpriteData> fills;
	[SerializeField] private List<string> fillTops;
	[SerializeField] private List<string> addOnSprites;
	[SerializeField] private List<string> runeSprites;

	public int FillCount {
        get { return this.fills.Count; }
    }

	/// <summary>
	/// Indexes fills directly; FillCount gives the valid range.
	/// </summary>
	public string FillForIndex(int level) {
		return this.fills[level].fillSprite;
	}

	public FillSpriteData FillSpriteDataForIndex (int level) {
		return this.fills[level];
	}

	public string FillTopForIndex(int level) {
		return this.fillTops[level];
	}

	public string AddOnKeyForIndex (int index) {
		return this.addOnSprites[index];
	}

	public string RuneKeyForIndex (int index) {
		return this.runeSprites[index];
	}

    public void LoadData () {

    }
}

[System.Serializable]
public class FillSpriteData {
	public string fillSprite;
	public Vector3 fillPosition = Vector3.zero;

    public FillSpriteData() { }
}
