/*
 * Lays out copies of one condiment sprite as child renderers at positions taken from
 * per-fill-level data. When the fill level is above zero it bobs them up and down gently.
 * Renderers are created lazily and reused across levels, and sprite and sort-order changes are
 * pushed to all of them. SetCondimentFill must run before SetFill, because SetFill reads
 * fillData.Count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CondimentAnimator : MonoBehaviour {

	private List<SpriteRenderer> spriters;
	private CondimentFillData currentData;
	
	private int sortOrder;
	/// <summary>
	/// The last requested level, kept so that new fill data can be reapplied at the same level.
	/// </summary>
	private int fillAmount;

	private List<Coroutine> coroutines;

	private Sprite sprite;

	private List<CondimentFillData> fillData;

	private void Awake()
	{
		spriters = new List<SpriteRenderer>();
		coroutines = new List<Coroutine>();
	}

	public void SetSprite(Sprite sprite)
	{
		this.sprite = sprite;
		foreach(SpriteRenderer spriter in spriters)
		{
			spriter.sprite = sprite;
		}
	}

	public void SetCondimentFill(List<CondimentFillData> fillData)
	{
		this.fillData = fillData;
		SetFill(fillAmount);
	}

	public void SetFill(int fillAmount)
	{
		this.fillAmount = fillAmount;
		// Negative or too-large levels are stored but leave the current layout untouched.
		if(fillData.Count > fillAmount && fillAmount >= 0)
		{
			// The old bob routines are stopped first, or they would keep writing to the positions
			// set below.
			foreach(Coroutine routine in coroutines)
			{
				StopCoroutine(routine);
			}
			coroutines.Clear();

			CondimentFillData data = fillData[fillAmount];
			for(int i = 0; i < data.positions.Count; i++)
			{
				Vector3 pos = data.positions[i];
				SpriteRenderer spriter;
				// Renderers are only ever added. If a level has fewer positions than existing
				// renderers, the extra ones keep their old place.
				if(i < spriters.Count)
				{
					spriter = spriters[i];
				}
				else
				{				
					spriter = AddSprite(sortOrder, sprite, "addon" + i);
					spriters.Add(spriter);
				}
				// Set before the bob starts, because BobRoutine captures this local position as
				// its rest point.
				spriter.transform.localPosition = pos;

				if(fillAmount > 0)
				{
					// Each item starts 0.5 radians later in the cycle so they don't move in
					// unison; the amplitude is 0.01 units. At level 0 nothing bobs.
					coroutines.Add(StartCoroutine(BobRoutine(spriter.transform, 0.01f, i*0.5f)));
				}
			}
		}
	}

	public void SetSortOrder(int sortOrder)
	{
		this.sortOrder = sortOrder;
		foreach(SpriteRenderer spriter in spriters)
		{
			spriter.sortingOrder = this.sortOrder;
		}
	}

	private SpriteRenderer AddSprite(int sortOrder, Sprite sprite, string spriteName)
	{
		// The renderer is created with the object, so GetComponent below finds it.
		GameObject go = new GameObject(spriteName, new System.Type[] {typeof(SpriteRenderer)});
		go.transform.SetParent(transform);
		go.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		SpriteRenderer spriter = go.GetComponent<SpriteRenderer>();

		spriter.sprite = sprite;
		spriter.sortingOrder = sortOrder;

		return spriter;
	}

	private IEnumerator BobRoutine(Transform objTransform, float bobAmount, float offset)
	{
		float currentTime = offset;
		Vector3 currentPosition = objTransform.localPosition;
		while(true)
		{
			// The phase advances at 3 radians per second, so one bob takes 2π/3, about 2.1 s.
			// Wrapping at 2π keeps currentTime small.
			float bobOffset = Mathf.Cos(currentTime) * bobAmount;
			objTransform.localPosition = new Vector3(currentPosition.x, currentPosition.y + bobOffset, currentPosition.z);
			currentTime += Time.deltaTime * 3.0f;

			if(currentTime > Mathf.PI * 2)
			{
				currentTime -= Mathf.PI * 2;
			}

			yield return null;
		}
	}
}
