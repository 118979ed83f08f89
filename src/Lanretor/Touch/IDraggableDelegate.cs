// The owner of a dragged item, told whether its drop landed.
namespace Lanretor.Touch
{
	public interface IDraggableDelegate
	{
		void DidDrop(Draggable draggable);
		void DidFailDrop(Draggable draggable);
	}
}
