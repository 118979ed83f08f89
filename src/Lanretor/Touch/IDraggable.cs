// Told by its Draggable when a drag begins and ends.
namespace Lanretor.Touch
{
	public interface IDraggable
	{
		void DidBeginDrag(Draggable draggable);
		void DidEndDrag(Draggable draggable, bool didDrop);
	}
}
