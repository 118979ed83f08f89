/// <summary>
/// The two gem kinds, e.g. the currency a BoostCost is paid in.
/// </summary>
public enum GemType
{
	Ruby,
	Sapphire
}
