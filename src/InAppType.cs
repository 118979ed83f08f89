// What an in-app pack or offer gives.
public enum InAppType
{
	Coins,
	Gems
}
