/// <summary>
/// Kinds of order; None, the first value, is an unset field's default.
/// </summary>
public enum OrderType
{
	None,
	Cup,
	Snack,
	Booster
}
