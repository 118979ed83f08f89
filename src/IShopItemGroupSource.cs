/// <summary>
/// Makes and takes back the rows a shop group shows for its children.
/// </summary>
public interface IShopItemGroupSource
{
	ShopItem ItemForKey(string key);
	void ReturnItemForKey(ShopItem item, string key);
}
