using System;

/// <summary>
/// A whole-number range that holds from startDay to endDay.
/// </summary>
[Serializable]
public class RangeSpecificIntRange
{
	public int startDay;
	public int endDay;
	public int min;
	public int max;
}
