// Told when a shop row, a group or a single item, is selected.
public interface IShopItemSelect
{
	void DidSelectItemGroup(ShopUpgradeItemGroup itemGroup);
	void DidSelectItem(ShopUpgradeItem item);
}
