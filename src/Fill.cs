/*
 * Describes one fill by a short value and two colours. GetComplexity counts the set bits of that
 * value, and the equality operators compare fills by the value alone.
 */
using UnityEngine;
using System;

[Serializable]
public class Fill
{
	[SerializeField]
	private Color primary;

	[SerializeField]
	private Color secondary;

	[SerializeField]
	private short fillValue;

	[NonSerialized]
	public float fillPrice;

	[NonSerialized]
	public float patienceRefill;

	[NonSerialized]
	public float discardCost;

	public Fill(short fillValue, Color primary, Color secondary)
	{
		this.fillValue = fillValue;
		this.primary = primary;
		this.secondary = secondary;
	}

	public Color Primary
	{
		get
		{
			return primary;
		}
	}

	public Color Secondary
	{
		get
		{
			return secondary;
		}
	}

	public short FillValue
	{
		get
		{
			return fillValue;
		}
	}

	public Fill Copy()
	{
		// Only the three serialized fields go through the constructor, so the copy's fillPrice,
		// patienceRefill and discardCost start at 0.
		return new Fill (fillValue, primary, secondary);
	}

	public int GetComplexity()
	{
		short bits = fillValue;
		int setBits = 0;
		
		// Counts set bits, so fillValue 5 (binary 101) gives 2; a zero or negative value skips the
		// loop and gives 0.
		while (bits > 0)
		{
			if ((bits & 1) == 1) setBits++;
			bits >>= 1;
		}

		return setBits;
	}

	public static bool operator ==(Fill a, Fill b)
	{

		if (System.Object.ReferenceEquals(a, b))
		{
			return true;
		}
		
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}
		
		return (a.fillValue == b.fillValue);
	}
	
	public static bool operator !=(Fill a, Fill b)
	{
		return !(a == b);
	}
}
