using System;

/// <summary>
/// A range of values that holds from startDay to endDay.
/// </summary>
[Serializable]
public class RangeSpecificFloatRange
{
	public int startDay;
	public int endDay;
	public float min;
	public float max;
}
