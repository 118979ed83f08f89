/// <summary>
/// Where a customer's walk leads: nowhere yet, to the counter to wait, or out of the shop.
/// </summary>
public enum CustomerWalkState
{
	Idle,
	Wait,
	Exit
}
