/// <summary>
/// How an in-app pack is shown: a regular pack with its price, or a special one with a bottom bar.
/// </summary>
public enum InAppItemType
{
	Regular,
	Special
}
