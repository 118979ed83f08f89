// The lists the shop shows.
public enum ShopItemCategory
{
	Items,
	Venues
}
