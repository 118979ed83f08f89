/*
 * Stores per-level upgrade values as one slash-separated string and splits it lazily. Setting
 * UpgradeSequence marks it dirty, and the next read splits it again.
 */
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class UpgradeString {

	[SerializeField]
	protected string upgradeSequence;
    
    protected string[] upgradeList;
	/// <summary>
	/// Starts true, so a value filled in after construction is still split on the first read.
	/// </summary>
	protected bool _isDirty = true;

	public UpgradeString() 
	{
		_isDirty = true;
	}

	public UpgradeString(string sequence)
	{
		_isDirty = true;
		upgradeSequence = sequence;
		Parse();
		_isDirty = false;
	}
	
	public string UpgradeSequence {
		get {
			return upgradeSequence;
		}
		set {
			upgradeSequence = value;
			_isDirty = true;
		}
	}
		
	void Parse()
	{
		upgradeList = upgradeSequence.Split('/');
	}

	void ParseIfDirty()
	{
		if (_isDirty) {
			Parse();
			_isDirty = false;
		}
	}
	
	/// <summary>
	/// For "1/2/5", level 2 returns 5.
	/// </summary>
	public int GetIntForLevel(int level)
	{
		ParseIfDirty();
		// level is zero-based, and float.Parse below reads a decimal point whatever the device's
		// culture.
		return int.Parse(upgradeList[level]);
	}

	public float GetFloatForLevel(int level)
	{
		ParseIfDirty();
		return float.Parse(upgradeList[level], CultureInfo.InvariantCulture);
	}

	public int Count
	{
		get {
			ParseIfDirty();
			return upgradeList.Length;
		}
	}

	public UpgradeString Copy()
	{
		return new UpgradeString(upgradeSequence);
	}
}
