/// <summary>
/// The customer area, told when a customer frees its place and when it has left the shop.
/// </summary>
public interface ICustomerDelegate
{
	void DidLeaveShop(Customer customer);
	void SpaceVacated(int position);
}
