namespace Lanretor.Touch
{
	/// <summary>
	/// Decides on and receives the items dropped on a DropArea.
	/// </summary>
	public interface IDropDelegate
	{
		bool ShouldAllowDrop(Draggable draggable);
		void DidDrop(Draggable draggable);
		void DidRemove(Draggable draggable);
		void OnDropAreaSelect();
		void OnDropAreaDeselect();
	}
}
