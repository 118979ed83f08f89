// A range of values that holds from startDay to endDay.
using System;

[Serializable]
public class RangeSpecificFloatRange
{
	public int startDay;
	public int endDay;
	public float min;
	public float max;
}
