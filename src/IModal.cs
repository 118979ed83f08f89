// Told when a modal is confirmed or closed.
public interface IModal
{
	void DidCloseModal(BasicModal modal);
	void DidPressConfirm(BasicModal modal);
}
