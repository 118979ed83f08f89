// What an order asks for.
public enum OrderType
{
	None,
	Cup,
	Snack,
	Booster
}
