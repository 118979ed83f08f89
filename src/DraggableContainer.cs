/*
 * Base for drop targets that hold Draggables: it registers itself as its DropArea's delegate. It
 * accepts drops while it holds fewer than MaxCount items, and snaps each dropped item under
 * dragParent at zero offset and unit scale. Subclasses override the accept check and the select
 * and deselect hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.Touch;

[RequireComponent(typeof(DropArea))]
public class DraggableContainer : MonoBehaviour, IDropDelegate {

	[SerializeField] private DropArea dropArea;
	[SerializeField] private Transform dragParent;

	public int MaxCount;

	public List<Draggable> items;

	public virtual void Awake() {
		dropArea.dropDelegate = this;
	}

	public virtual bool AllowsDrops() {
		return items.Count < MaxCount;
	}

	public virtual bool ShouldAllowDrop(Draggable draggable) {
		return items.Count < MaxCount;
	}

	public virtual void DidDrop(Draggable draggable) {
		items.Add(draggable);
		draggable.transform.SetParent(dragParent);
		draggable.transform.localPosition = Vector3.zero;
		draggable.transform.localScale = Vector3.one;

	}

	public virtual void DidRemove(Draggable draggable) {
		items.Remove(draggable);
	}

	public virtual void OnDropAreaSelect() {

	}

	public virtual  void OnDropAreaDeselect() {

	}

}
