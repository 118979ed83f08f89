/*
 * A basin that takes cups dropped on its DropArea and cleans them. While active it accepts
 * cleanable Cup or ServingCup objects. Each drop starts a Clean coroutine that hides the cup,
 * shows its discard cost, waits cleaningTime, cleans the cup and destroys the dropped object.
 * cleaningCount keeps the bubbles playing while any clean is in progress. The basin's look comes
 * from the BasinAsset chosen by the player's TABLE_LEVEL: AssetsToLoad names its bundle, Load
 * requests it, and DidLoadAsset applies the sprites.
 */
using UnityEngine;
using System.Collections;
using Inutil;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using System.Collections.Generic;

[RequireComponent(typeof(DropArea))]
public class WashBasin : MonoBehaviour, IDropDelegate, IFrameLoad {

	[SerializeField]
	private DropArea dropArea;
	public float cleaningTime;
	
	/// <summary>
	/// Number of cleanings in progress; the bubbles run while it is above zero.
	/// </summary>
	int cleaningCount;
	bool isAnimating;
	int level;

	[SerializeField]
	ParticleSystem bubbles;

	[SerializeField]
	SpriteRenderer front;

	[SerializeField]
	SpriteRenderer water;

	[SerializeField]
	SpriteRenderer back;

    [SerializeField]
    BasinAssets basinAssets;

    BasinAsset currentAsset;

    ExpenseSpriter expenseSpriter;

    [SerializeField]
    AudioSource audioSource;

    [SerializeField]
    AudioClip startCleanClip;

    [SerializeField]
    AudioClip finishCleanClip;
	
	/// <summary>
	/// When false, ShouldAllowDrop refuses every drop; it is set through SetIsActive.
	/// </summary>
	bool isActive = true;

	#region IDropDelegate implementation

	public bool ShouldAllowDrop(Draggable draggable)
	{
		if (!isActive) {
			return false;
		}

		Cup cup = draggable.GetComponent<Cup>();
		if (cup != null) {
			// Mixing cups are checked first, and an object with neither component is refused.
			return cup.IsCleanable();
		} else {
			ServingCup serving = draggable.GetComponent<ServingCup>();
			if (serving != null) {
				return serving.IsCleanable();
			} else {
				return false;
			}
		}
	}
	
	public void DidDrop(Draggable draggable)
	{
		DidAddCleanable();
		StartCoroutine(Clean(draggable));
	}

	public void DidRemove(Draggable draggable)
	{
	}

	public void OnDropAreaSelect ()
	{
		Color color = water.color;
		// The water turns slightly transparent while a drag hovers over the basin, and
		// OnDropAreaDeselect restores it.
		color.a = 0.7f;
		water.color = color;
	}

	public void OnDropAreaDeselect ()
	{
		Color color = water.color;
		color.a = 1.0f;
		water.color = color;
	}

	#endregion

	void Awake() {
		dropArea.dropDelegate = this;
		
		cleaningCount = 0;
		isAnimating = false;

		// Fixed sorting orders layer back, water, bubbles and front, from rear to front.
		back.sortingOrder = 80;
		water.sortingOrder = 81;
		front.sortingOrder = 83;

		ParticleSystemRenderer renderer = bubbles.GetComponent<ParticleSystemRenderer>();
		renderer.sortingOrder = 82;
        
        // Needs an object tagged ExpenseSpriter in the scene when this component awakes.
        expenseSpriter = GameObject.FindGameObjectWithTag ("ExpenseSpriter").GetComponent<ExpenseSpriter>();
	}


	void OnEnable()
	{
		Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
	}

	void OnDisable()
	{
		if (Singleton<EventManager>.Instance != null) {
			Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
		}
	}

	void DidReceiveTutorialActionEvent (TutorialActionEvent tutorialEvent)
	{
		if (tutorialEvent.eventKey == "ActivateWashBasin") {			
			string value = tutorialEvent.table.GetValueForKey("IsActive");
			bool isActive;
			// A missing or unparsable value leaves isActive false, which turns the basin off.
			bool.TryParse(value, out isActive);
			SetIsActive(isActive);
		}
	}

	public List<string> AssetsToLoad()
	{
		List<string> assets = new List<string>();

		level = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		cleaningTime = Balance.cleaningTime;

		assets.Add(basinAssets.BasinAssetForLevel(level).assetBundleName);
		
		return assets;
	}

	public void SetIsActive(bool isActive)
	{
		this.isActive = isActive;
	}

	public void Load()
	{
		level = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		
		cleaningTime = Balance.cleaningTime;

        currentAsset = basinAssets.BasinAssetForLevel(level);

        AssetLoader.Instance.LoadAssetBundle(currentAsset.assetBundleName, DidLoadAsset);
	}

	public void DidLoadAsset(string bundlename)
	{
        // Sprite names come from currentAsset, which Load sets, so this callback relies on Load
        // having run.
        front.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.frontAsset, typeof(Sprite));
        back.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.backAsset, typeof(Sprite));
        water.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.waterAsset, typeof(Sprite));

        ParticleAssetPlacer placer = GetComponent<ParticleAssetPlacer>();
        if (placer) {
            placer.ReplaceAssets(null);
        }
	}

	void ShowPrice(float price)
    {
	}

	IEnumerator Clean(Draggable draggable)
	{
		// The object is hidden at once while it waits to be cleaned.
		draggable.gameObject.SetActive(false);

        if (draggable != null)
        {
			float price = 0;
			
			if (draggable.category == "mixingcups") {
				Singleton<GameManager>.Instance.DrinkWasWasted();

				Cup cup = draggable.GetComponent<Cup>();
				price = cup.FillData.discardCost;

			}
			else if (draggable.category == "servingcup") {
				Singleton<GameManager>.Instance.DrinkWasWasted();

				ServingCup cup = draggable.GetComponent<ServingCup>();
				price = cup.CupData.discardCost;

				cup.SetIsActive(false);
			}

            audioSource.clip = startCleanClip;
            AudioManager.PlaySFX(audioSource);

            // The expense label is the price with a leading minus; for example, a discard cost of
            // 2 shows "-2". Other categories leave the price at 0.
            expenseSpriter.MakeExpense ("-" +  price, transform.position + new Vector3 (0f, 0.5f, 0f));
        }

		// Each clean waits from its own drop, so overlapping cleans run side by side.
		yield return new WaitForSeconds(cleaningTime);

		if (draggable != null) {
			if (draggable.category == "mixingcups") {
				Cup cup = draggable.GetComponent<Cup>();
				cup.Clean();
				
				// A cleaned mixing cup is handed back to the cup area before its object is
				// destroyed.
				CupArea.ReturnCup();
			}
			else if (draggable.category == "servingcup") {
				ServingCup cup = draggable.GetComponent<ServingCup>();
				cup.Clean();
			}

            audioSource.clip = finishCleanClip;
            AudioManager.PlaySFX(audioSource);

			Destroy(draggable.gameObject);
		}

		DidCleanCleanable();
	}

	void DidAddCleanable()
	{
		cleaningCount++;

		if (! isAnimating) {
			isAnimating = true;
			bubbles.time = 0;
			bubbles.Play();
		}
	}

	void DidCleanCleanable()
	{
		cleaningCount--;

		// The bubbles stop only when the last overlapping clean finishes; for example, two drops
		// keep them running until the second clean ends.
		if (cleaningCount == 0) {
			isAnimating = false;
			bubbles.Stop();
		}
	}
}
