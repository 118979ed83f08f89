/// <summary>
/// How an unlock changes its key: set to the value, or increased by it.
/// </summary>
public enum UnlockType
{
	Set,
	Increase
}
