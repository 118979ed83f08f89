/*
 * Places dropped cups that have fill data into a fixed set of slot transforms. Occupancy is
 * tracked in isOccupied, which matches freePositions index for index. A drop takes the lowest free
 * slot, removal frees the slot the cup is parented to, and ClearTable destroys child cups one at a
 * time.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Touch;
using System.Collections.Generic;

public class WorkArea : MonoBehaviour, IDropDelegate {

	[SerializeField]
	private DropArea dropArea;
	
	[SerializeField]
	private List<Transform> freePositions;
	
	private List<bool> isOccupied;
	
	#region IDropDelegate implementation

	public void OnDropAreaSelect ()
	{
	}

	public void OnDropAreaDeselect ()
	{
	}

	#endregion

	void Awake()
	{
		dropArea.dropDelegate = this;
		
		isOccupied = new List<bool>();
		
		for (int i = 0; i < freePositions.Count; ++i) {
			isOccupied.Add(false);
		}
		
	}
	
	public bool ShouldAllowDrop(Draggable draggable)
	{
		// check which cup is dropped, check valid.
		
		Cup cup = draggable.GetComponent<Cup>();
		// A cup without fill data is refused, however many slots are free.
		if (cup.FillData == null) {
			return false;
		}
		
		foreach(bool occupied in isOccupied) {
			if (! occupied) {
				return true;
			}
		}

		return false;
	}
	
	public void DidDrop(Draggable draggable)
	{
		int freeIndex = GetNextAvailableIndex();
		if (freeIndex != -1) {
			Transform location = freePositions[freeIndex];
			isOccupied[freeIndex] = true;
			draggable.transform.SetParent(location);
			draggable.transform.localPosition = Vector3.zero;

		}
	}
	
	public void DidRemove(Draggable draggable)
	{
		// The slot is found by the cup's current parent, which DidDrop set to that slot's
		// transform.
		int oldIndex = freePositions.IndexOf( draggable.transform.parent );
		isOccupied[oldIndex] = false;
	}
	
	public int GetNextAvailableIndex() {
		for (int i = 0; i < isOccupied.Count; ++i) {
			if (! isOccupied[i]) {
				return i;
			}
		}
		
		return -1;
	}

	public Coroutine ClearTable()
	{
		return StartCoroutine(PopRoutine());
	}

	IEnumerator PopRoutine()
	{
		Cup[] cups = GetComponentsInChildren<Cup>();

		if (cups.Length > 0) {
			foreach (Cup cup in cups) {
				Destroy (cup.gameObject);
				// One second passes after each cup, so three cups take about three seconds before
				// the returned coroutine ends.
				yield return new WaitForSeconds(1);
			}
		}
	}
}
