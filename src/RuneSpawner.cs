/*
 * Spawns a rune under the touch, forwards that touch's drag events to it, and starts a cooldown
 * when the rune is dropped. SetRuneDetail must come before SetPriceLevel and SetCooldownLevel,
 * which read price and restock time from that detail. SetPriceLevel then loads the sprite bundle,
 * and DidLoadBundle builds the rune data used for spawning. currentRune and runeDraggable are
 * static, so all spawners share a single rune in hand at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Lanretor;
using Lanretor.AssetLoader;
using Lanretor.Touch;

public class RuneSpawner : MonoBehaviour, IDraggableDelegate
{
	public GameObject runePrefab;
	
	[SerializeField]
	private SpriteRenderer runeImage;

	private Vector3 screenPoint;
	private static GameObject currentRune;
	private static Draggable runeDraggable;

	public string category;

	/// <summary>
	/// Starting at -1 makes the first SetPriceLevel call with a real level load the bundle.
	/// </summary>
	private int _priceLevel = -1;
	private float _price;

	private int _cooldownLevel = -1;
	private float _cooldown;

	private bool _isReady = true;
	public Coroutine refillRoutine;


	private RuneDetail runeDetail;
	private RuneData runeData;
	private Sprite draggableSprite;

	public void SetPriceLevel(int level)
	{
		// Initialize
		if (_priceLevel != level) {
			_priceLevel = level;
			_price =  runeDetail.price.GetFloatForLevel(level);
			// runeData is built only once the bundle has loaded, so a touch before that spawns
			// nothing.
			AssetLoader.Instance.LoadAssetBundle(runeDetail.runeSprites.assetBundleName, DidLoadBundle);
		}
	}

	public void SetCooldownLevel(int level)
	{
		if (_cooldownLevel != level) {
			_cooldownLevel = level;
			_cooldown =  runeDetail.restockTime.GetFloatForLevel(level);
		}
	}

	public void SetRuneDetail(RuneDetail detail)
	{
		runeDetail = detail;
	}

	public void DidLoadBundle(string bundlename)
	{
		string iconAsset = runeDetail.runeSprites.AssetNameForKey("rune_icon");
		string draggableAsset = runeDetail.runeSprites.AssetNameForKey("rune_draggable");
		Sprite runeSprite = AssetLoader.Instance.ObjectForKey<Sprite> (iconAsset, typeof(Sprite));
		Sprite draggableSprite = AssetLoader.Instance.ObjectForKey<Sprite> (draggableAsset, typeof(Sprite));

		runeImage.sprite = runeSprite;
		this.draggableSprite = draggableSprite;

		runeData = runeDetail.RuneDataIngame (draggableSprite, _priceLevel);
	}

	void OnMouseDown ()
	{
		// Spawns only when no rune is being dragged, this spawner is ready with its rune data and
		// its touch category is allowed.
		if (currentRune == null && _isReady && runeData != null && TouchManager.AllowCategoryTouch(category)) {
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			// Using the spawner's screen depth places the rune at the same distance from the
			// camera as the spawner.
			Vector3 runePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
			currentRune = Instantiate (runePrefab, runePos, Quaternion.identity) as GameObject;
			Rune rune = currentRune.GetComponent<Rune> ();
			rune.SetRuneData (runeData);

			runeDraggable = currentRune.GetComponent<Draggable>();
			runeDraggable.isDraggable = true;
			runeDraggable.draggableDelegate = this;
			// Forwarding the press lets the same touch that spawned the rune start dragging it.
			runeDraggable.OnMouseDown();
		} else {
			// Disable rune touch
			currentRune = null;
		}
	}

	void OnMouseDrag ()
	{
		// Drag and release events arrive here because the touch began on this spawner's collider,
		// so they are passed on to the rune.
		if (currentRune != null && TouchManager.AllowCategoryTouch(category) && runeDraggable != null) {
			runeDraggable.OnMouseDrag();
		}
	}

	void OnMouseUp ()
	{
		if (currentRune != null && TouchManager.AllowCategoryTouch(category) && runeDraggable != null) {
			runeDraggable.OnMouseUp();
		}
	}
	
	private IEnumerator Refill ()
	{
		Color grayedOut = Color.gray;
		runeImage.color = grayedOut;
		// The spawner stays gray and unable to spawn for _cooldown seconds.
		yield return new WaitForSeconds (_cooldown);
					
		refillRoutine = null;
		runeImage.color = Color.white;
		this._isReady = true;
	}

	public void DidDrop (Draggable draggable)
	{
		currentRune = null;
		runeDraggable = null;

		// Clearing the delegate stops the dropped rune from calling back into this spawner.
		draggable.draggableDelegate = null;

		if (_isReady) {
			_isReady = false;
			refillRoutine = StartCoroutine(Refill());
		}
	}

	public void DidFailDrop (Draggable draggable)
	{
		currentRune = null;
		runeDraggable = null;

		draggable.draggableDelegate = null;

		// A failed drop destroys the rune without starting the cooldown.
		GameObject draggableObj = draggable.gameObject;
		Destroy (draggableObj);
	}
}
