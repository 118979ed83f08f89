// Buys an in-app product for a store row.
public interface IInAppItemSource
{
	void BuyItem(string productId);
}
