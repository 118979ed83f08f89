/// <summary>
/// A drawn fill and the add-ons it asks for.
/// </summary>
public class FillExtended
{
	public Fill fill;
	public bool condiment;
	public bool garnish;
	public bool rune;
}
