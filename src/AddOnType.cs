// The kinds of add-on.
public enum AddOnType
{
	Condiment,
	Garnish
}
