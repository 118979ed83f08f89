/*
 * Dragging runs through the mouse callbacks. OnMouseDown checks the touch gates and records where
 * the drag starts, OnMouseDrag moves the object and tracks which accepting DropArea lies under the
 * pointer, and OnMouseUp drops on that area. Drop then either hands the object from its old holder
 * to the new area or puts it back at startPosition, and tells both delegates.
 */
using UnityEngine;

namespace Lanretor.Touch
{
	/// <summary>
	/// An object the pointer can drag and drop on a DropArea; it returns to its place if the drop
	/// fails.
	/// </summary>
	public class Draggable : MonoBehaviour
	{
		public bool isDraggable = true;
		public string category;
		public IDraggable dragDelegate;
		public IDraggableDelegate draggableDelegate;

		internal DropArea holder;
		private bool dragging;
		private float screenZ;
		private Vector3 offset;
		private Vector3 startPosition;
		private DropArea selected;

		public void OnMouseDown()
		{
			if (!isDraggable || !TouchManager.AllowTouches || !TouchManager.AllowCategoryTouch(category))
			{
				return;
			}
			dragging = true;
			startPosition = transform.position;
			// The object's screen depth is kept so the pointer maps back to world points at the
			// same distance from the camera.
			screenZ = Camera.main.WorldToScreenPoint(transform.position).z;
			// The offset keeps the grab point under the pointer instead of snapping the object's
			// centre to it.
			offset = transform.position - PointerPosition();
			if (dragDelegate != null)
			{
				dragDelegate.DidBeginDrag(this);
			}
		}

		public void OnMouseDrag()
		{
			if (!dragging)
			{
				return;
			}
			transform.position = PointerPosition() + offset;
			DropArea area = AreaUnderPointer();
			if (area != selected)
			{
				Deselect();
				selected = area;
				if (selected != null)
				{
					// The area came from AreaUnderPointer, which returns only accepting areas, and
					// acceptance requires a drop delegate.
					selected.dropDelegate.OnDropAreaSelect();
				}
			}
		}

		public void OnMouseUp()
		{
			if (!dragging)
			{
				return;
			}
			dragging = false;
			transform.position = PointerPosition() + offset;
			Deselect();
			Drop(AreaUnderPointer());
		}

		public void AttemptDropOnArea(DropArea area)
		{
			// The current position becomes the return point, so a refused area leaves the object
			// where it is.
			startPosition = transform.position;
			Drop(area != null && area.Accepts(this) ? area : null);
		}

		private void Drop(DropArea area)
		{
			if (area == null)
			{
				transform.position = startPosition;
				if (dragDelegate != null)
				{
					dragDelegate.DidEndDrag(this, false);
				}
				if (draggableDelegate != null)
				{
					draggableDelegate.DidFailDrop(this);
				}
				return;
			}
			if (holder != null)
			{
				holder.Release(this);
			}
			area.Take(this);
			if (dragDelegate != null)
			{
				dragDelegate.DidEndDrag(this, true);
			}
			if (draggableDelegate != null)
			{
				draggableDelegate.DidDrop(this);
			}
		}

		private void Deselect()
		{
			if (selected != null && selected.dropDelegate != null)
			{
				selected.dropDelegate.OnDropAreaDeselect();
			}
			selected = null;
		}

		private Vector3 PointerPosition()
		{
			return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenZ));
		}

		private DropArea AreaUnderPointer()
		{
			foreach (Collider2D hit in Physics2D.OverlapPointAll(PointerPosition()))
			{
				DropArea area = hit.GetComponent<DropArea>();
				// IsOwn skips areas that are this object or one of its children.
				if (area != null && !IsOwn(area.transform) && area.Accepts(this))
				{
					return area;
				}
			}
			return null;
		}

		private bool IsOwn(Transform other)
		{
			for (Transform t = other; t != null; t = t.parent)
			{
				if (t == transform)
				{
					return true;
				}
			}
			return false;
		}
	}
}
