// What boosting a venue costs in gems.
using System;

[Serializable]
public class BoostCost
{
	public int cost;
	public GemType type;
}
