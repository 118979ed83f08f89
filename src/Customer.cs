/*
 * Runs one customer from arrival to departure, with the walker, the sprite and GameManager doing
 * the moving, drawing and bookkeeping. SetData loads the customer's preset and prepares a patience
 * task that does not run yet; the customer walks in once its sprite has loaded, or at once if it
 * has none. MakeOrder or MakeOrderWithPreset builds the order bubble, thumbnails and serving cups,
 * all hidden until the walker reports arrival at the Wait state, when ShowOrdersAndCups reveals
 * them and starts patience. Drinks arrive through cup content changes and snacks or boosters
 * through drops. Each served order adds to the bill, refills patience and counts down the
 * remaining orders. At zero the customer pays a tip and leaves happy; if patience runs out first
 * it leaves angry, and in both cases the delegate is told when its spot is free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inutil;
using Lanretor.Touch;

/// <summary>
/// A customer at the counter: orders drinks, snacks and boosters (tutorial presets separated by
/// ';'), waits with running patience, takes what is served, pays with a Tip or leaves angry, and
/// frees its spot.
/// </summary>
public class Customer : MonoBehaviour, ICustomerWalk, ICustomerSpriteLoad, ICupContentDelegate, IDropDelegate
{
	/// <summary>
	/// Told SpaceVacated and then DidLeaveShop once the exit walk ends, so it must be set before
	/// the customer leaves.
	/// </summary>
	public ICustomerDelegate customerDelegate;
	/// <summary>
	/// When set, the booster bubble appears with the orders instead of after boosterDelay seconds
	/// of waiting.
	/// </summary>
	public bool showBoosterInstantly;

	[SerializeField] protected GameObject orderBubblePrefab;
	[SerializeField] protected GameObject boosterBubblePrefab;
	[SerializeField] protected GameObject cupThumbPrefab;
	[SerializeField] protected GameObject snackThumbPrefab;
	[SerializeField] protected GameObject tipPrefab;
	[SerializeField] protected Transform orderBubblePosition;
	[SerializeField] protected Transform boosterBubblePosition;
	[SerializeField] protected Transform[] cupPositions;
	[SerializeField] protected AudioSource audioSource;
	[SerializeField] private DropArea dropArea;
	/// <summary>
	/// Seconds of running patience before an optional booster bubble is shown, counted in
	/// PatienceRoutine.
	/// </summary>
	[SerializeField] private float boosterDelay = 3.0f;

	protected OrderBubble currentBubble;
	protected BoosterBubble boosterBubble;
	protected List<OrderData> orders;
	/// <summary>
	/// Holds only orders not yet served; ServeOrder removes entries, and membership is how pending
	/// cup and snack orders are recognised.
	/// </summary>
	protected Dictionary<OrderData, OrderIndexItem> orderIndices;
	protected CustomerData customerData;
	protected ServingCup[] servingCups;
	/// <summary>
	/// Counts cup and snack orders, or is 1 for an order made only of a booster; LeaveHappy fires
	/// when OrderDone brings it to zero.
	/// </summary>
	protected int remainingOrders;
	protected bool orderWasMade;
	/// <summary>
	/// Cleared by Pause; while false, ShowOrdersAndCups leaves the patience task stopped.
	/// </summary>
	protected bool updatePatience = true;
	/// <summary>
	/// True only between showing the orders and leaving; it gates cup callbacks, drops and resuming
	/// after a pause.
	/// </summary>
	protected bool canReceiveOrder;
	/// <summary>
	/// Sum of the prices of everything served, handed to the Tip when paying.
	/// </summary>
	protected float currentBill;
	protected Task _patienceTask;

	protected float Patience { get; set; }

	private int index;
	private CustomerWalker walker;
	private CustomerSprite customerSprite;
	private BoosterOrderData boosterOrder;
	private bool boosterRequired;
	private bool didWalkIn;
	private bool cupsActive = true;
	/// <summary>
	/// Number of cups that asked the customer to wait; while above zero, patience at zero does not
	/// end the patience loop.
	/// </summary>
	private int waitCount;
	/// <summary>
	/// Last level sent to the bubble and sprite; PatienceRoutine sets it to -1 so the first
	/// UpdatePatience always pushes a level.
	/// </summary>
	private int satisfactionLevel;
	private float orderTime;

	void Awake()
	{
		orderIndices = new Dictionary<OrderData, OrderIndexItem>();
		// One serving-cup slot per cup position, so a slot index is also the cup's table position.
		servingCups = new ServingCup[cupPositions.Length];
		dropArea.dropDelegate = this;
	}

	public void SetData(int index, CustomerKey key)
	{
		this.index = index;
		customerData = Singleton<GameManager>.Instance.GetCustomerPreset(key);
		// The current patience bonus raises the maximum before Patience starts full.
		customerData.maxPatience += Singleton<GameManager>.Instance.GetCurrentPatienceBonus();
		Patience = customerData.maxPatience;
		// The routine is wrapped here but started or resumed only from ShowOrdersAndCups or Pause.
		_patienceTask = new Task(this, PatienceRoutine(), false);

		walker = GetComponent<CustomerWalker>();
		walker.responder = this;

		customerSprite = GetComponent<CustomerSprite>();
		if (customerSprite != null)
		{
			customerSprite.customerSpriteLoader = this;
			// Each spot sorts 20 higher than the one before, e.g. index 0 gives -200 and index 2
			// gives -160.
			customerSprite.SetZOrder(-200 + index * 20);
			customerSprite.LoadSpriteData(customerData.sprites);
		}
		else
		{
			// With no sprite to load there is nothing to wait for; otherwise DidFinishLoading
			// starts the walk.
			WalkIn();
		}
	}

	void WalkIn()
	{
		// Guards against a second load callback starting the walk again.
		if (!didWalkIn)
		{
			didWalkIn = true;
			walker.WalkIn();
		}
	}

	#region Orders
	public virtual void MakeOrder()
	{
		orders = Singleton<GameManager>.Instance.GenerateOrderList(customerData.drinkPreference);
		BuildOrders();
	}

	public void MakeOrderWithPreset(string orderPresets)
	{
		orders = new List<OrderData>();
		// Each ';'-separated preset becomes one order, so "a;b" yields two orders in that order.
		foreach (string preset in orderPresets.Split(';'))
		{
			orders.Add(Singleton<GameManager>.Instance.OrdersFromPresetString(preset));
		}
		BuildOrders();
	}

	/// <summary>
	/// Cup orders take slots 0, 1, … in the order they appear, so the number of drink orders must
	/// not exceed cupPositions.Length.
	/// </summary>
	void BuildOrders()
	{
		currentBubble = MakeBubble(orderBubblePrefab).GetComponent<OrderBubble>();
		remainingOrders = 0;
		int cupIndex = 0;

		foreach (OrderData data in orders)
		{
			if (data.Type == OrderType.Cup)
			{
				DrinkOrderData cupData = (DrinkOrderData)data;
				GenerateServingCup(cupIndex++, cupData.CupDetail);

				GameObject thumbnail = GameObject.Instantiate(cupThumbPrefab);
				thumbnail.GetComponent<DisplayCup>().SetCupOrderData(cupData);
				AddOrder(data, thumbnail);
			}
			else if (data.Type == OrderType.Snack)
			{
				GameObject thumbnail = GameObject.Instantiate(snackThumbPrefab);
				thumbnail.GetComponent<SnackDisplay>().SetSnackOrderData((SnackOrderData)data);
				AddOrder(data, thumbnail);
			}
			else if (data.Type == OrderType.Booster)
			{
				// A booster order does not count toward remainingOrders; its bubble is created
				// hidden and shown later by ShowBoosterBubble.
				boosterOrder = (BoosterOrderData)data;
				boosterBubble = MakeBubble(boosterBubblePrefab).GetComponent<BoosterBubble>();
				boosterBubble.SetBoosterOrder(boosterOrder.Data);
				boosterBubble.HideInstantly();
			}
		}

		// When the booster is the only order, serving it must end the visit, so it becomes
		// required and counts as the single remaining order.
		if (remainingOrders == 0 && boosterOrder != null)
		{
			boosterRequired = true;
			remainingOrders = 1;
		}

		// Bubble and cup area stay hidden until the walker reaches the counter.
		currentBubble.HideInstantly();
		cupPositions[0].parent.gameObject.SetActive(false);

		orderWasMade = true;
	}

	void AddOrder(OrderData data, GameObject thumbnail)
	{
		OrderIndexItem item = new OrderIndexItem();
		item.thumbnailObject = thumbnail;
		currentBubble.AddObjectForKey(thumbnail, data);
		orderIndices.Add(data, item);
		remainingOrders++;
	}

	GameObject MakeBubble(GameObject prefab)
	{
		GameObject bubble = GameObject.Instantiate(prefab);
		bubble.transform.SetParent(Singleton<GameManager>.Instance.WorldCanvas.transform);
		bubble.transform.localScale = Vector3.one;
		return bubble;
	}

	/// <summary>
	/// Converts the anchor's viewport point (0 to 1) into canvas coordinates centred on the canvas,
	/// e.g. viewport x 0.75 on an 800-wide canvas gives 0.75 × 800 − 400 = 200.
	/// </summary>
	void PlaceBubble(Transform bubble, Transform anchor)
	{
		RectTransform bubbleRT = bubble as RectTransform;
		RectTransform canvasRT = Singleton<GameManager>.Instance.WorldCanvas.transform as RectTransform;
		Vector2 viewPoint = Camera.main.WorldToViewportPoint(anchor.position);
		bubbleRT.anchoredPosition = new Vector2(viewPoint.x * canvasRT.sizeDelta.x - canvasRT.sizeDelta.x * 0.5f, viewPoint.y * canvasRT.sizeDelta.y - canvasRT.sizeDelta.y * 0.5f);
	}

	protected void GenerateServingCup(int slot, CupDetail detail)
	{
		ServingCup cup = Singleton<GameManager>.Instance.RandomCup(detail.cupSize);
		cup.contentDelegate = this;
		cup.tablePosition = slot;
		cup.SetIsActive(cupsActive);
		cup.transform.SetParent(cupPositions[slot]);
		cup.transform.localPosition = Vector3.zero;
		servingCups[slot] = cup;
	}

	/// <summary>
	/// The cup starts at zero scale, waits the delay, then moves and grows over about 0.2 s
	/// (progress rises 5 per second); the loop ends early if the cup is destroyed.
	/// </summary>
	protected IEnumerator ShowCup(GameObject cup, Vector3 target, float delay)
	{
		Vector3 start = cup.transform.position;
		cup.transform.localScale = Vector3.zero;

		yield return new WaitForSeconds(delay);

		float progress = 0.0f;
		while (progress < 1.0f && cup != null)
		{
			progress = Mathf.Min(1.0f, progress + Time.deltaTime * 5.0f);
			cup.transform.position = Vector3.Lerp(start, target, progress);
			cup.transform.localScale = new Vector3(progress, progress, progress);
			yield return null;
		}
	}

	public virtual void ShowOrdersAndCups()
	{
		// Patience is refilled when the orders appear, so the walk to the counter costs nothing.
		Patience = customerData.maxPatience;

		currentBubble.Show();
		PlaceBubble(currentBubble.transform, orderBubblePosition);

		cupPositions[0].parent.gameObject.SetActive(true);

		int shown = 0;
		for (int i = 0; i < servingCups.Length; i++)
		{
			ServingCup cup = servingCups[i];
			if (cup != null)
			{
				cup.transform.position = this.transform.position;
				// Each visible cup flies out 0.1 s after the previous one, skipping empty slots.
				StartCoroutine(ShowCup(cup.gameObject, cupPositions[i].position, shown * 0.1f));
				shown++;
			}
		}

		if (showBoosterInstantly || boosterRequired)
		{
			ShowBoosterBubble();
		}

		if (updatePatience)
		{
			_patienceTask.StartOrResume();
		}

		canReceiveOrder = true;

		audioSource.clip = customerData.voiceSet.orderVoice;
		audioSource.time = 0.0f;
		AudioManager.PlaySFX(audioSource);
	}

	void ShowBoosterBubble()
	{
		// Does nothing once the booster is served (boosterOrder is null) or while the bubble is
		// already up, which lets PatienceRoutine call it every frame.
		if (boosterOrder != null && !boosterBubble.IsActive())
		{
			boosterBubble.Show();
			PlaceBubble(boosterBubble.transform, boosterBubblePosition);
		}
	}

	public virtual void HideBubble()
	{
		currentBubble.Hide();
	}

	public virtual void DestroyBubble()
	{
		Destroy(currentBubble.gameObject);
	}
	#endregion

	#region Patience
	/// <summary>
	/// Drains patience by frame time until it hits zero with no cup waiting, then makes the
	/// customer leave angry; LeaveHappy stops the task first so a served customer never reaches
	/// LeaveAngry.
	/// </summary>
	IEnumerator PatienceRoutine()
	{
		orderTime = Time.time;
		float waited = 0.0f;
		satisfactionLevel = -1;
		UpdatePatience();

		while (Patience > 0.0f || waitCount > 0)
		{
			yield return null;

			Patience = Mathf.Max(0.0f, Patience - Time.deltaTime);
			UpdatePatience();

			waited += Time.deltaTime;
			// After boosterDelay this runs every frame; ShowBoosterBubble's guard keeps it from
			// reopening the bubble.
			if (waited >= boosterDelay)
			{
				ShowBoosterBubble();
			}
		}

		LeaveAngry();
	}

	void UpdatePatience()
	{
		// For example, 30 patience left of 60 gives a bar at 0.5.
		float fraction = Patience / customerData.maxPatience;
		currentBubble.SetPatience(fraction);
		if (boosterBubble != null)
		{
			boosterBubble.SetPatience(fraction);
		}

		// The bubble and sprite use rating + 1 and are updated only when that level changes.
		int level = customerData.SatisfactionRatingForPatience(Patience) + 1;
		if (level != satisfactionLevel)
		{
			satisfactionLevel = level;
			currentBubble.SetPatienceLevel(level);
			if (customerSprite != null)
			{
				customerSprite.SetSatisfactionLevel(level);
			}
		}
	}

	void RefillPatience(float amount)
	{
		// Capped at the maximum: with a maximum of 60, patience 50 plus a refill of 20 gives 60.
		Patience = Mathf.Min(customerData.maxPatience, Patience + amount);
	}

	/// <summary>
	/// Unpausing resumes patience only once the orders are visible; before that ShowOrdersAndCups
	/// starts it.
	/// </summary>
	public void Pause(bool isPaused)
	{
		updatePatience = !isPaused;
		if (isPaused)
		{
			_patienceTask.Pause();
		}
		else if (canReceiveOrder)
		{
			_patienceTask.StartOrResume();
		}
	}

	public void ActivateCup(bool isActive)
	{
		// Remembered so cups created later by GenerateServingCup get the same state.
		cupsActive = isActive;
		foreach (ServingCup cup in servingCups)
		{
			if (cup != null)
			{
				cup.SetIsActive(isActive);
			}
		}
	}
	#endregion

	#region Serving
	/// <summary>
	/// The order must still be pending, since the dictionary indexer throws for a missing key.
	/// </summary>
	void ServeOrder(OrderData data)
	{
		orderIndices[data].thumbnailObject.SetActive(false);
		orderIndices.Remove(data);
	}

	public virtual void ProcessOrderCup(OrderData data, int tablePosition)
	{
		ServeOrder(data);

		ServingCup cup = servingCups[tablePosition];
		// The slot is cleared before the cup is destroyed so later loops over servingCups skip it.
		servingCups[tablePosition] = null;
		CupData served = cup.CupData;
		currentBill += served.price;
		RefillPatience(served.patience);
		Singleton<GameManager>.Instance.DrinkWasServed(served);
		Destroy(cup.gameObject);

		OrderDone();
	}

	public virtual void ProcessOrderSnack(OrderData data)
	{
		ServeOrder(data);

		SnackData snack = ((SnackOrderData)data).Data;
		currentBill += snack.price;
		RefillPatience(snack.patience);
		Singleton<GameManager>.Instance.SnackWasServed(snack);

		OrderDone();
	}

	/// <summary>
	/// Clearing boosterOrder stops it being served twice and keeps the bubble from reappearing; it
	/// counts toward completion only when the booster was the whole order.
	/// </summary>
	void ProcessOrderBooster()
	{
		BoosterData booster = boosterOrder.Data;
		boosterOrder = null;
		boosterBubble.Hide();
		currentBill += booster.price;
		Singleton<GameManager>.Instance.BoosterWasServed(booster, customerData.key);

		if (boosterRequired)
		{
			OrderDone();
		}
	}

	void OrderDone()
	{
		remainingOrders--;
		if (remainingOrders == 0)
		{
			LeaveHappy();
		}
	}

	/// <summary>
	/// Returns the first still-pending snack order for that key, or null when none is left.
	/// </summary>
	OrderData PendingSnackOrder(string snackKey)
	{
		foreach (OrderData data in orders)
		{
			if (data.Type == OrderType.Snack && orderIndices.ContainsKey(data) && ((SnackOrderData)data).Data.key == snackKey)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The changed cup's contents are compared with each pending drink order; the first match is
	/// served from this cup's slot, whichever drink the cup was made for.
	/// </summary>
	public void DidChangeCupContents(CupData cupData, int tablePosition)
	{
		if (!canReceiveOrder)
		{
			return;
		}

		foreach (OrderData data in orders)
		{
			if (data.Type == OrderType.Cup && orderIndices.ContainsKey(data) && ((DrinkOrderData)data).Data.Equals(cupData))
			{
				ProcessOrderCup(data, tablePosition);
				return;
			}
		}
	}

	/// <summary>
	/// A fresh random cup of the same size replaces the cleaned one in that slot and pops in with
	/// no delay.
	/// </summary>
	public void CupIsCleaned(CupDetail cupDetail, int tablePosition)
	{
		if (!canReceiveOrder)
		{
			return;
		}

		GenerateServingCup(tablePosition, cupDetail);
		ServingCup cup = servingCups[tablePosition];
		cup.transform.position = this.transform.position;
		StartCoroutine(ShowCup(cup.gameObject, cupPositions[tablePosition].position, 0.0f));
	}

	/// <summary>
	/// Each call must be matched by one CupFreeWait, or waitCount keeps the patience loop from
	/// ending.
	/// </summary>
	public void CupShouldWait()
	{
		waitCount++;
	}

	public void CupFreeWait()
	{
		waitCount--;
	}
	#endregion

	#region IDropDelegate
	/// <summary>
	/// A snack is accepted only if cooked and still ordered; a booster only if it matches the order
	/// and its bubble is showing.
	/// </summary>
	public bool ShouldAllowDrop(Draggable draggable)
	{
		if (!canReceiveOrder)
		{
			return false;
		}

		Snack snack = draggable.GetComponent<Snack>();
		if (snack != null)
		{
			return snack.isCooked && PendingSnackOrder(snack.snackKey) != null;
		}

		Booster booster = draggable.GetComponent<Booster>();
		if (booster != null)
		{
			return boosterOrder != null && boosterBubble.IsActive() && booster.BoosterData.key == boosterOrder.Data.key;
		}

		return false;
	}

	/// <summary>
	/// Relies on ShouldAllowDrop having accepted the item; the dragged object is destroyed before
	/// the order is processed.
	/// </summary>
	public void DidDrop(Draggable draggable)
	{
		Snack snack = draggable.GetComponent<Snack>();
		if (snack != null)
		{
			OrderData data = PendingSnackOrder(snack.snackKey);
			Destroy(draggable.gameObject);
			ProcessOrderSnack(data);
			return;
		}

		Booster booster = draggable.GetComponent<Booster>();
		if (booster != null)
		{
			Destroy(draggable.gameObject);
			ProcessOrderBooster();
		}
	}

	public void DidRemove(Draggable draggable)
	{
	}

	public void OnDropAreaSelect()
	{
	}

	public void OnDropAreaDeselect()
	{
	}
	#endregion

	#region Leaving
	void LeaveHappy()
	{
		canReceiveOrder = false;
		_patienceTask.Stop();

		// The rating comes from the patience left at the last serve.
		int rating = customerData.SatisfactionRatingForPatience(Patience);
		LeavePay();
		// Time spent is measured from when the patience routine first ran.
		Singleton<GameManager>.Instance.CustomerLeftHappy(customerData.key, rating, Time.time - orderTime);

		PlayVoice(VoiceForRating(rating));
		StartCoroutine(LeaveRoutine());
	}

	/// <summary>
	/// An angry customer reports 0, and any cups still at the counter are cleaned up and destroyed
	/// along with their slots.
	/// </summary>
	void LeaveAngry()
	{
		canReceiveOrder = false;

		Singleton<GameManager>.Instance.CustomerLeft(customerData.key, 0.0f);

		for (int i = 0; i < servingCups.Length; i++)
		{
			ServingCup cup = servingCups[i];
			if (cup != null)
			{
				if (cup.IsCleanable())
				{
					cup.LeaveCleanup();
				}
				servingCups[i] = null;
				Destroy(cup.gameObject);
			}
		}

		PlayVoice(customerData.voiceSet.furiousVoice);
		StartCoroutine(LeaveRoutine());
	}

	/// <summary>
	/// The rating is clamped to 0..5, so 7 plays the ecstatic voice and -1 the furious one.
	/// </summary>
	AudioClip VoiceForRating(int rating)
	{
		CustomerVoices voices = customerData.voiceSet;
		AudioClip[] clips = { voices.furiousVoice, voices.angryVoice, voices.sadVoice, voices.stoicVoice, voices.happyVoice, voices.ecstaticVoice };
		return clips[Mathf.Clamp(rating, 0, clips.Length - 1)];
	}

	void PlayVoice(AudioClip clip)
	{
		audioSource.clip = clip;
		audioSource.time = 0.0f;
		AudioManager.PlaySFX(audioSource);
	}

	/// <summary>
	/// The bubbles get 0.5 s to hide before they are destroyed; the walker's Exit callback later
	/// frees the spot.
	/// </summary>
	IEnumerator LeaveRoutine()
	{
		HideBubble();
		if (boosterBubble != null)
		{
			boosterBubble.Hide();
		}

		yield return new WaitForSeconds(0.5f);

		DestroyBubble();
		if (boosterBubble != null)
		{
			Destroy(boosterBubble.gameObject);
		}

		walker.WalkOut();
	}

	public virtual void LeavePay()
	{
		Vector3 tipPosition = new Vector3(cupPositions[0].position.x, cupPositions[0].position.y, cupPositions[0].position.z);
		GameObject tip = Object.Instantiate(tipPrefab, tipPosition, Quaternion.identity) as GameObject;
		// The tip is the rating level's value plus the current tip bonus, paid out by the Tip
		// together with the bill.
		int ratingIndex = customerData.SatisfactionRatingForPatience(Patience);
		float tipValue = customerData.tipValues.GetFloatForLevel(ratingIndex) + Singleton<GameManager>.Instance.GetCurrentTipBonus();

		Tip tipController = tip.GetComponent<Tip>();
		tipController.SetValue(currentBill, tipValue, ratingIndex);
		tipController.controller = this;
	}
	#endregion

	#region ICustomerWalk
	public void WillBeginWalking(CustomerWalkState state)
	{
	}

	/// <summary>
	/// Arrival at Wait shows the orders, so MakeOrder must have built them by then; on Exit the
	/// spot is freed before the shop is told the customer left.
	/// </summary>
	public void DidFinishWalking(CustomerWalkState state)
	{
		if (state == CustomerWalkState.Wait)
		{
			ShowOrdersAndCups();
		}
		else if (state == CustomerWalkState.Exit)
		{
			customerDelegate.SpaceVacated(index);
			customerDelegate.DidLeaveShop(this);
		}
	}
	#endregion

	#region ICustomerSpriteLoad
	public void DidFinishLoading(CustomerSprite customer)
	{
		WalkIn();
	}
	#endregion
}
