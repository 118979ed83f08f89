/*
 * Keeps a list of rating rows, created from a prefab under this object and sized to a requested
 * count. Callers then address rows by zero-based index to set a rating or a thumbnail.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopRatingHandler : MonoBehaviour {

	int _count;
	List<ShopRatingRow> panels;

	[SerializeField]
	GameObject shopRatingPrefab;
	
	void Awake()
	{
		panels = new List<ShopRatingRow>();
	}

	public void SetRatingCount(int count)
	{
		// Rows are added or removed only at the end, so existing indices keep their content; a
		// count of 0 removes every row.
		if (panels.Count < count) {
			// add more
			while (panels.Count < count) {
				GameObject go = GameObject.Instantiate(shopRatingPrefab);
				ShopRatingRow row = go.GetComponent<ShopRatingRow>();
				panels.Add(row);
				row.transform.SetParent(transform);
				// SetParent keeps world values by default, so the scale is reset to one under this
				// transform.
				row.transform.localScale = Vector3.one;
			}

		} else if (panels.Count > count) {
			// remove a few
			while(panels.Count > count) {
				ShopRatingRow row = panels[panels.Count - 1];
				panels.Remove(row);
				Destroy(row.gameObject);
			}

		}
	}

	public void SetValueForIndex(float value, int index, int category)
	{
		ShopRatingRow panel = panels[index];
		panel.SetRating(value, category);
	}

	public void SetSpriteForIndex(Sprite sprite, int index)
	{
		ShopRatingRow panel = panels[index];
		panel.SetThumbSprite(sprite);
	}

	void Start () {	
	}
	
	void Update () {
	
	}
}
