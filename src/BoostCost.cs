using System;

/// <summary>
/// What boosting a venue costs in gems.
/// </summary>
[Serializable]
public class BoostCost
{
	public int cost;
	public GemType type;
}
