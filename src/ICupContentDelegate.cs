/// <summary>
/// The owner of a serving cup, told when its contents change or it is cleaned, and when to wait.
/// </summary>
public interface ICupContentDelegate
{
	void DidChangeCupContents(CupData cupData, int tablePosition);
	void CupIsCleaned(CupDetail cupDetail, int tablePosition);
	void CupShouldWait();
	void CupFreeWait();
}
