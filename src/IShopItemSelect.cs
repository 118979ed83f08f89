/// <summary>
/// Told when a shop row, a group or a single item, is selected.
/// </summary>
public interface IShopItemSelect
{
	void DidSelectItemGroup(ShopUpgradeItemGroup itemGroup);
	void DidSelectItem(ShopUpgradeItem item);
}
