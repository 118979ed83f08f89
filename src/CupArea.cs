/*
 * A stack of cup icons on the table that hands out pooled mixing cups when pressed. It forwards
 * the press, drag and release to the new cup's Draggable. The number of usable cups comes from
 * MIXINGCUP_COUNT through GameManager. cupsReleased counts cups in play. Static events hide an
 * icon when a cup is taken and show it again when a failed drop returns it. Touches are honoured
 * only in the Game phase, without a tutorial lock, and when TouchManager allows the category.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using Lanretor.Recycler;

public class CupArea : MonoBehaviour, IDraggableDelegate, IFrameLoad {

	[SerializeField] private MixingCupList mixingCupList;
	/// <summary>
	/// Static, so the count is shared by every CupArea and by the static GetCup and ReturnCup.
	/// </summary>
	public static int cupsReleased = 0;
	private static int currentAllowed = 0;

	private delegate void CupReturn();
	/// <summary>
	/// Static events let the static GetCup and ReturnCup update the icons of every enabled area.
	/// </summary>
	private static event CupReturn OnCupReturn;
	private static event CupReturn OnCupAcquire;

	public List<GameObject> cups;
	public static int maxCups = 6;

	private int startIndex;

	public string category;
	public GameObject cupPrefab;

	[SerializeField] private AudioSource audioSource;
	[SerializeField] private AudioClip getCupAudio;

	private Vector3 screenPoint;
	private GameObject newCup;
	private static Draggable cupDraggable;

	private void Awake()
	{
		// Reset so that the first Load always lays out the icons.
		currentAllowed = 0;
		//setup initial draw order
		int currentOrder = cups.Count;
		foreach(GameObject cupObj in cups)
		{
			SpriteRenderer sprite = cupObj.GetComponent<SpriteRenderer>();
			sprite.sortingOrder = 340 + currentOrder;
			currentOrder--;
		}

		Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
		// Six cups are preloaded under the key "mixingcup" that OnMouseDown spawns from.
		ObjectRecycler.AddPool(new RecyclablePool() {prefabName = "mixingcup", prefabObject = cupPrefab, preloadCount = 6});
	}

	private bool tutorialLock = false;

	private void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
	{
		if(tutorialEvent.eventKey == "ActivateCupArea")
		{
			string isActive = tutorialEvent.table.GetValueForKey("IsActive");
			bool active;
			// A missing or unparsable IsActive parses as false, which locks the area.
			bool.TryParse(isActive, out active);
			SetTutorialLock(!active);
		}

		
	}

	private MixingCupData data;

	public List<string> AssetsToLoad()
	{	
		List<string> strings = new List<string>();

		int currentLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		MixingCupData levelData = mixingCupList.DataForLevel(currentLevel);

		strings.Add(levelData.assetBundleName);

		return strings;
	}


	private bool isActive = true;

	private void OnEnable()
	{
		// Reset when enabled, so no cups are counted as out.
		cupsReleased = 0;
		OnCupReturn += CupWasReturned;
		OnCupAcquire += CupWasAcquired;
		Inutil.Singleton<EventManager>.Instance.AddListener<GamePhaseEvent>(GamePhaseDidChange);
		Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
	}

	private void OnDisable()
	{
		OnCupReturn -= CupWasReturned;
		OnCupAcquire -= CupWasAcquired;
		// Guards against the EventManager instance being gone when this is disabled.
		if(Inutil.Singleton<EventManager>.Instance != null)
		{
			Inutil.Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent>(GamePhaseDidChange);
			Inutil.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
		}
	}

	private void GamePhaseDidChange(GamePhaseEvent eventPhase)
	{
		GamePhase newPhase = eventPhase.phase;
		if(newPhase == GamePhase.Game)
		{
			isActive = true;
		}
		else
		{
			isActive = false;
		}
	}

	public void Load()
	{
		int currentLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		data = mixingCupList.DataForLevel(currentLevel);
		
		// Uses the same level data whose bundle AssetsToLoad requested.
		Sprite cupSprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.cupName, typeof(Sprite));
		for(int i = 0; i < cups.Count; i++)
		{
			GameObject cupObj = cups[i];
			SpriteRenderer sprite = cupObj.GetComponent<SpriteRenderer>();
			sprite.sprite = cupSprite;
		}

		maxCups = Inutil.Singleton<GameManager>.Instance.GetMixingCupCountForLevel(PlayerData.Instance.LevelForKey("MIXINGCUP_COUNT"));

		if(maxCups != currentAllowed)
		{
			// With 8 icons and 6 allowed, startIndex is 1.
			startIndex = (cups.Count - 1) - maxCups;

			for(int i = 0; i < cups.Count; i++)
			{
				int index = cups.Count - i - 1;
				// Shows the last maxCups icons counted from the end; with 8 icons and 6 allowed,
				// icons 2 to 7 show and 0 and 1 hide.
				cups[i].SetActive(index < maxCups);
			}

			currentAllowed = maxCups;
		}
	}

	private void OnMouseDown()
	{	
		if(isActive && !tutorialLock && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
		{
			if(cupsReleased < maxCups)
			{
				// The area's screen depth lets the mouse position convert to a world point at the
				// same depth.
				screenPoint = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);
				var startingPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

				newCup = ObjectRecycler.Spawn("mixingcup");
				newCup.transform.position = startingPosition;
				newCup.transform.rotation = Quaternion.identity;

				Cup cup = newCup.GetComponent<Cup>();
				cup.SetMixingCupData(data);
				cup.SetZOrder(360);
				cupDraggable = newCup.GetComponent<Draggable>();
				cupDraggable.draggableDelegate = this;
				// Forwarding the press starts the drag on the same touch that spawned the cup.
				cupDraggable.OnMouseDown();
				GetCup();
			}
			else
			{
				// At the limit no cup is held, so the drag and release handlers ignore this touch.
				newCup = null;
			}

			
		}
	}

	private void OnMouseDrag()
	{
		if(isActive && !tutorialLock && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category) && newCup != null)
		{
			cupDraggable.OnMouseDrag();
		}
	}	

	private void OnMouseUp()
	{ 	
		if(isActive && !tutorialLock && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category) && newCup != null)
		{
			cupDraggable.OnMouseUp();		
		}
	}

	public void SetTutorialLock(bool tutorialLock)
	{
		this.tutorialLock = tutorialLock;
	}

	public void DidDrop(Draggable draggable)
	{
		newCup = null;
		cupDraggable = null;

		// Cleared so that later drags of this cup don't call back here.
		draggable.draggableDelegate = null;
	}

	public void DidFailDrop(Draggable draggable)
	{
		audioSource.clip = getCupAudio;
		AudioManager.PlaySFX(audioSource);

		newCup = null;
		cupDraggable = null;

		draggable.draggableDelegate = null;

		// The icon is restored before the cup goes back to the pool.
		ReturnCup();
 		ObjectRecycler.Despawn(draggable.gameObject);
	}

	private void CupWasAcquired()
	{
		// Runs after the increment: the first cup taken gives 1 + 1, hiding icon 2, the first
		// visible one.
		cups[startIndex + cupsReleased].SetActive(false);
	}

	private void CupWasReturned()
	{
		// Runs after the decrement, so the icon hidden for that count is shown again.
		cups[startIndex + cupsReleased + 1].SetActive(true);
	}

	public static void GetCup()
	{
		cupsReleased++;
		OnCupAcquire();
	}

	public static void ReturnCup()
	{
		cupsReleased--;
		OnCupReturn();
	}
}
