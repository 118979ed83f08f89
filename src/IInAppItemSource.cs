/// <summary>
/// Buys an in-app product for a store row.
/// </summary>
public interface IInAppItemSource
{
	void BuyItem(string productId);
}
