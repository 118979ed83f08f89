namespace Lanretor.Touch
{
	/// <summary>
	/// Told by its Draggable when a drag begins and ends.
	/// </summary>
	public interface IDraggable
	{
		void DidBeginDrag(Draggable draggable);
		void DidEndDrag(Draggable draggable, bool didDrop);
	}
}
