/*
 * Pops an order bubble in and out by scaling it, and forwards patience values to a patience bar.
 * Show and Hide stop any running tween before starting a new one, and each tween starts from the
 * current x scale, so reversing mid-animation carries on smoothly from where it was.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;

public class OrderBubble : MonoBehaviour
{
	[SerializeField]
	private PatienceBarFill patienceBar;
	
	[SerializeField]
	private RectTransform objectParent;
	private Coroutine routine;

	[SerializeField]
	private ImageAssetPlacer placer;

	public OrderBubble()
	{
	}

	/// <summary>
	/// Clears the placed assets by passing null to the placer before animating in.
	/// </summary>
	public void Show()
	{
		placer.ReplaceAssets(null);

		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		
		routine = StartCoroutine(ShowRoutine());
	}

	public void HideInstantly()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}

		this.transform.localScale = Vector3.zero;
	}
	
	public void Hide()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		
		routine = StartCoroutine(HideRoutine());
	}

	/// <summary>
	/// Grows at 10 per second, so from zero it reaches full size in about 0.1 seconds; then it
	/// waits a frame, pins the scale to one, and clears routine.
	/// </summary>
	IEnumerator ShowRoutine()
	{
		float progress = this.transform.localScale.x;
		float increaseRate = 10.0f;
		
		while (progress < 1.0f)
		{
			progress += Time.deltaTime * increaseRate;
			progress = Mathf.Min(1.0f, progress);
			this.transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		
		yield return null;

		transform.localScale = Vector3.one;
		routine = null;
	}

	/// <summary>
	/// Mirrors ShowRoutine, shrinking at the same rate and ending pinned at zero scale.
	/// </summary>
	IEnumerator HideRoutine()
	{
		float progress = this.transform.localScale.x;
		float increaseRate = 10.0f;
		
		while (progress > 0.0f)
		{
			progress -= Time.deltaTime * increaseRate;
			progress = Mathf.Max(0.0f, progress);
			this.transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		
		yield return null;
		
		transform.localScale = Vector3.zero;
		routine = null;
	}

	public void SetVisible(bool isVisible)
	{
	}

	/// <summary>
	/// Does nothing when no patience bar is assigned.
	/// </summary>
	public void SetPatience(float patience)
	{
		if (patienceBar != null)
		{
			patienceBar.SetProgress(patience);
		}
	}

	public void SetPatienceLevel(int level)
	{
		if (patienceBar != null)
		{
			patienceBar.ChangeLevel(level);
		}
	}

	/// <summary>
	/// Reparents the object under objectParent and resets its scale to one.
	/// </summary>
	public void AddObjectForKey(GameObject obj, OrderData key)
	{
		obj.transform.SetParent(objectParent);
		obj.transform.localScale = Vector3.one;
	}
	
	public void Clean()
	{
	}
}
