/// <summary>
/// Prices and buys shop upgrade levels for the shop's detail panel.
/// </summary>
public interface IShopPurchase
{
	bool CanBuyKey(string key, int level);
	void BuyKey(string key, int level);
	int PriceForKey(string key, int level);
	void StartTransaction();
	void EndTransaction();
}
