/// <summary>
/// Answers a venue card's questions about its venue and carries out its buttons.
/// </summary>
public interface IVenueItemSource
{
	bool IsVenueShown(int index);
	bool IsVenueUnlocked(int index);
	bool IsDayRequirementMet(int index);
	string LastVenueName(int index);
	bool CanBuyVenue(int index);
	void BuyVenue(int index);
	void ShowStats(int index);
}
