// The weight with which a kind of customer is drawn.
using System;

[Serializable]
public class CustomerChance
{
	public string key;
	public int chance;
}
