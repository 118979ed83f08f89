/*
 * Reads each slash-separated entry as an int range, either "min-max" or a single value used for
 * both bounds.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeStringRange : UpgradeString {
	
	// -- Only supports ints right now, extend if needed.
	
	Range[] rangeList;
	
	public UpgradeStringRange()
	{
	}

	/// <summary>
	/// These private Parse methods hide the base ones, so the inherited GetIntForLevel and Count
	/// never fill rangeList.
	/// </summary>
	void ParseIfDirty()
	{
		if (_isDirty) {
			Parse();
			_isDirty = false;
		}
	}
	
	void Parse()
	{
		upgradeList = upgradeSequence.Split('/');

		rangeList = new Range[upgradeList.Length];
		for (int i = 0; i < upgradeList.Length; ++i) {
			rangeList[i] = ParseRange(upgradeList[i]);
		}
	}
	
	Range ParseRange(string rangeString)
	{
		string[] bounds = rangeString.Split('-');
		if (bounds.Length == 2) {
			// For "3-7" this gives 3..7, and a single "4" becomes 4..4.
			return new Range(int.Parse(bounds[0]), int.Parse(bounds[1]));
		} else {
			return new Range(int.Parse(bounds[0]), int.Parse(bounds[0]));
		}
	}

	public Range GetRangeForLevel(int level)
	{
		// rangeList is rebuilt on every call, whatever the dirty flag says.
		Parse();
		return rangeList[level];
	}
}

[System.Serializable]
public class Range {
	public int min;
	public int max;

	public Range(int minValue, int maxValue)
	{
		min = minValue;
		max = maxValue;
	}
}
