namespace Lanretor.UI
{
	/// <summary>
	/// Told when a frame shows, hides, gains or loses focus.
	/// </summary>
	public interface IFrameDelegate
	{
		void FrameWillShow(Frame frame);
		void FrameDidShow(Frame frame);
		void FrameWillHide(Frame frame);
		void FrameDidHide(Frame frame);
		void FrameDidFocus(Frame frame);
		void FrameDidUnfocus(Frame frame);
	}
}
