/// <summary>
/// The two kinds of add-on: a condiment or a garnish.
/// </summary>
public enum AddOnType
{
	Condiment,
	Garnish
}
