/// <summary>
/// The currencies that fly to the currency bar.
/// </summary>
public enum CurrencyType
{
	Coin,
	Ruby,
	Sapphire
}
