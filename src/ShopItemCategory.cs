/// <summary>
/// The lists the shop shows.
/// </summary>
public enum ShopItemCategory
{
	Items,
	Venues
}
