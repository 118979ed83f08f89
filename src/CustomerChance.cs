using System;

/// <summary>
/// The weight with which a kind of customer is drawn.
/// </summary>
[Serializable]
public class CustomerChance
{
	public string key;
	public int chance;
}
