namespace Lanretor.Touch
{
	/// <summary>
	/// The owner of a dragged item, told whether its drop landed.
	/// </summary>
	public interface IDraggableDelegate
	{
		void DidDrop(Draggable draggable);
		void DidFailDrop(Draggable draggable);
	}
}
