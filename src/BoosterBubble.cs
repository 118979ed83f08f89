/*
 * Pops a booster offer bubble in and out by scaling its transform, shows the booster's price, and
 * fills its image from an asynchronously loaded asset bundle. Show and Hide share one coroutine
 * slot. A new call stops the running animation and continues from the current scale instead of
 * snapping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Lanretor.AssetLocation;

public class BoosterBubble : MonoBehaviour{
	[SerializeField] private PatienceBarFill patienceBar;

	public Image boosterSprite;
	public Text price;
	/// <summary>
	/// The one running scale animation. Each routine clears it when it finishes, so a later Show or
	/// Hide has nothing to stop.
	/// </summary>
	private Coroutine routine;
	[SerializeField] private Lanretor.AssetLoader.ImageAssetPlacer placer;
	/// <summary>
	/// Flips as soon as Show or Hide is called, not when the animation ends.
	/// </summary>
	private bool isActive;

	private AssetLocation location;

	public void Show()
	{
		if(routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		// The routine starts from whatever scale the interrupted one reached.
		routine = StartCoroutine(ShowRoutine());

		isActive = true;
	}

	public void HideInstantly()
	{
		transform.localScale = Vector3.zero;
		isActive = false;
	}

	public void Hide()
	{
		if(routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		routine = StartCoroutine(HideRoutine());

		isActive = false;
	}

	private IEnumerator ShowRoutine()
	{
		// At a rate of 10 per second a full pop from scale 0 takes about 0.1 s; at 60 fps each
		// frame adds about 0.167, so it takes six frames.
		float progress = transform.localScale.x;
		float increaseRate = 10.0f;

		while(progress < 1.0f)
		{
			progress += Time.deltaTime * increaseRate;
			progress = Mathf.Min(1.0f, progress);
			transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		yield return null;

		// After one extra frame the scale is forced to exactly one, clearing any float drift.
		transform.localScale = Vector3.one;
		routine = null;
	}

	private IEnumerator HideRoutine()
	{
		float progress = transform.localScale.x;
		float increaseRate = 10.0f;

		while(progress > 0.0f)
		{
			progress -= Time.deltaTime * increaseRate;
			progress = Mathf.Max(0.0f, progress);
			transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
		yield return null;

		// Ends at exactly zero, the same state HideInstantly sets without animating.
		transform.localScale = Vector3.zero;
		routine = null;
	}

	public bool IsActive()
	{
		return isActive;
	}

	public void SetVisible(bool isVisible)
	{

	}

	public void SetPatience(float patience)
	{
		// The patience bar is optional; without one, patience values are dropped.
		if(patienceBar != null)
		{
			patienceBar.SetProgress(patience);
		}
	}

		public void SetPatienceLevel(int level)
		{

		}


	private void DidLoadBundle(string bundlename)
	{
		// Runs as the bundle-load callback and reads location, so location must already hold the
		// requested thumbnail.
		boosterSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(location.assetName, typeof(Sprite));
	}

	public void SetBoosterOrder(BoosterData data)
	{
		// Stored before the load request because DidLoadBundle reads it when the bundle is ready.
		location = data.thumbnail;
		Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.thumbnail.assetBundleName, DidLoadBundle);
		price.text = data.price + "";
	}

	public void Clean()
	{
 	}
}
