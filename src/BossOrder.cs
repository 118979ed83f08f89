/// <summary>
/// The size of a boss customer's order on one day.
/// </summary>
public class BossOrder
{
	public int potions;
	public int layers;
	public int maxEssences;
	public int maxAddOns;
	public int snacks;
}
