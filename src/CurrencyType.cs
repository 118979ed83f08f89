// The currencies that fly to the currency bar.
public enum CurrencyType
{
	Coin,
	Ruby,
	Sapphire
}
