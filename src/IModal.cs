/// <summary>
/// Told when a modal is confirmed or closed.
/// </summary>
public interface IModal
{
	void DidCloseModal(BasicModal modal);
	void DidPressConfirm(BasicModal modal);
}
