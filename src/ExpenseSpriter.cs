using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows floating expense labels at world positions, reusing the labels that have finished.
/// </summary>
public class ExpenseSpriter : MonoBehaviour
{
	[SerializeField]
	private GameObject expensePrefab;

	private List<GameObject> idle = new List<GameObject>();

	public void MakeExpense(string text, Vector3 position)
	{
		GameObject label;
		if (idle.Count > 0)
		{
			label = idle[idle.Count - 1];
			idle.RemoveAt(idle.Count - 1);
		}
		else
		{
			label = Instantiate(expensePrefab);
			label.transform.SetParent(transform);
		}
		label.transform.position = position;
		label.SetActive(true);
		label.GetComponent<ExpenseSprite>().SetValue(text);
	}

	public void DidAnimate(GameObject label)
	{
		label.SetActive(false);
		idle.Add(label);
	}
}
