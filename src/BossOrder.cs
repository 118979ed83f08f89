// The size of a boss customer's order on one day.
public class BossOrder
{
	public int potions;
	public int layers;
	public int maxEssences;
	public int maxAddOns;
	public int snacks;
}
