// Stand-in for EnhancedScroller: ReloadData asks the delegate for every cell and parents the views under the container, reusing pooled views.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
	}

	public class EnhancedScroller : MonoBehaviour
	{
		public Transform container;

		List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
		List<EnhancedScrollerCellView> pooledCells = new List<EnhancedScrollerCellView>();
		Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabOf = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();

		public IEnhancedScrollerDelegate Delegate { get; set; }

		public void ReloadData()
		{
			foreach (EnhancedScrollerCellView cell in activeCells)
			{
				cell.gameObject.SetActive(false);
				pooledCells.Add(cell);
			}
			activeCells.Clear();
			Transform parent = container != null ? container : transform;
			// Every cell is built at once, with cellIndex equal to dataIndex, and GetCellViewSize
			// is never asked, unlike EnhancedScroller, which builds only the cells in view.
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				if (cell.transform.parent != parent)
				{
					cell.transform.SetParent(parent);
				}
				cell.transform.SetAsLastSibling();
				activeCells.Add(cell);
			}
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnhancedScrollerCellView cell = pooledCells.Find(pooled => prefabOf[pooled] == cellPrefab);
			if (cell != null)
			{
				pooledCells.Remove(cell);
			}
			else
			{
				GameObject go = Instantiate(cellPrefab.gameObject) as GameObject;
				cell = go.GetComponent<EnhancedScrollerCellView>();
				prefabOf[cell] = cellPrefab;
			}
			cell.gameObject.SetActive(true);
			return cell;
		}
	}
}
