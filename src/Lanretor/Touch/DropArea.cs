/*
 * Accepts needs a drop delegate, a matching category and the delegate's consent. Take and Release
 * keep each Draggable's holder pointing at the area that has it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.Touch
{
	/// <summary>
	/// A place draggables can be dropped on; its delegate decides and receives them.
	/// </summary>
	public class DropArea : MonoBehaviour
	{
		public IDropDelegate dropDelegate;
		public List<string> categories = new List<string>();

		public void AddDraggable(Draggable draggable)
		{
			draggable.holder = this;
		}

		internal bool Accepts(Draggable draggable)
		{
			// An empty category list lets any category through; the delegate is asked last.
			return dropDelegate != null
				&& (categories.Count == 0 || categories.Contains(draggable.category))
				&& dropDelegate.ShouldAllowDrop(draggable);
		}

		internal void Take(Draggable draggable)
		{
			AddDraggable(draggable);
			dropDelegate.DidDrop(draggable);
		}

		internal void Release(Draggable draggable)
		{
			draggable.holder = null;
			if (dropDelegate != null)
			{
				dropDelegate.DidRemove(draggable);
			}
		}
	}
}
