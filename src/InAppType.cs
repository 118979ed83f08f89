/// <summary>
/// What an in-app pack or offer gives.
/// </summary>
public enum InAppType
{
	Coins,
	Gems
}
