// Decides on and receives the items dropped on a DropArea.
namespace Lanretor.Touch
{
	public interface IDropDelegate
	{
		bool ShouldAllowDrop(Draggable draggable);
		void DidDrop(Draggable draggable);
		void DidRemove(Draggable draggable);
		void OnDropAreaSelect();
		void OnDropAreaDeselect();
	}
}
