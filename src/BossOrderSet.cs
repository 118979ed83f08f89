using System;

/// <summary>
/// A venue's boss order sizes by level.
/// </summary>
[Serializable]
public class BossOrderSet
{
	public UpgradeString potions;
	public UpgradeString layers;
	public UpgradeString maxEssences;
	public UpgradeString maxAddOns;
	public UpgradeString snacks;
}
