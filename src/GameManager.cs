/*
 * Runs one play day at a time and builds the random orders its customers ask for, using serialized
 * list assets that supply recipes, add-ons, runes, snacks, boosters, cups and venue settings.
 * Control moves through event and frame callbacks: a loading-finished event calls PlayNextDay,
 * ResetGame shows the pregame frame, hiding that frame starts the intro and the game frame, and
 * StartGame runs the day timer. When the game frame is hidden, StartPostGame scores the day and
 * shows the evaluation frame. The stat setters called during play and EvaluatePlayer all share one
 * DataTable, dayData, which ResetGame replaces at the start of each day, so it must exist before
 * any of them run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Lanretor.UI;
using Lanretor.Touch;
using Inutil;

///<summary>
///A pure controller class for the game state.
///</summary>
public class GameManager : Singleton<GameManager>, IFrameLoad, IFrameDelegate
{
	
	/////GAME PREFABS/////
	[SerializeField] PotionMasterList recipeList;
	[SerializeField] AddOnList addOnList;
	[SerializeField] CustomerList customerList;
	[SerializeField] SnackList snackList;
	[SerializeField] BoosterList boosterList;
	[SerializeField] MiscellaneousList miscList;
	[SerializeField] VenueList venueList;
	[SerializeField] CupList cupList;
	[SerializeField] RuneAssets runeList;
	[SerializeField] AchievementsList achievementsList;
	[SerializeField] UnlockList unlocks;
	/// <summary>
	/// Set by EvaluatePlayer from the unlock check. PlayNextDay reads it to choose between
	/// reloading the scene and resetting in place, and then clears it.
	/// </summary>
	bool didUnlock;
	
	[SerializeField] public CustomerSpriteAssets spriteAssets;
	[SerializeField] public CustomerPresetList customerPresets;
	
	public Canvas WorldCanvas { get { return worldCanvas; } }
	[SerializeField] Canvas worldCanvas;
	
	public Canvas GameCanvas { get { return gameCanvas; } }
	[SerializeField] Canvas gameCanvas;
	
	[SerializeField] AudioSource audioSource;
	[SerializeField] AudioClip dayStartAudio;
	[SerializeField] AudioClip dayEndAudio;
	[SerializeField] AudioClip countdownAudio;
	
	/// <summary>
	/// InitializeGame clears this each day, so the countdown clip plays once per day, the first
	/// frame with ten seconds or less left.
	/// </summary>
	bool triggerCountdown;
	
	/// <summary>
	/// Taken from Time.time, which is scaled time, so stretches spent at timeScale 0 do not add to
	/// the DAY_TIME_KEY that EvaluatePlayer records.
	/// </summary>
	float dayStartTime;
	
	string nextFrame;
	GamePhase _phase;
	/// <summary>
	/// The property has only a setter. Each assignment stores the value and broadcasts a
	/// GamePhaseEvent when an EventManager exists, so other objects follow the Invalid, Intro,
	/// Game, Outro and Postgame changes through that event.
	/// </summary>
	GamePhase Phase 
	{ 
		set 
		{ 
			_phase = value; 
			if (EventManager.Instance != null)
			{
				EventManager.Instance.TriggerEvent(new GamePhaseEvent(value));
			}
		} 
	}
	
	public GameFrame gameFramePrefab;
	public PregameFrame pregameFramePrefab;
	public EvalFrame evalFramePrefab;
	
	/// <summary>
	/// AssetsToLoad adds these bundle names after the venue background bundle and before the cup
	/// list's extra assets.
	/// </summary>
	[SerializeField] List<string> assetBundlesToLoad;
	
	///!!-----GAMEMANAGER METHODS-----!!///
	void Awake()
	{
		// Only the object that is already the singleton instance initializes; any other copy
		// destroys its GameObject. When Instance is null, Awake does nothing.
		if (Instance != null)
		{
			if (Instance == this)
			{
				Initialize();
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	
	void Initialize()
	{	
		Phase = GamePhase.Invalid;
		// The exit listener is added with AddListenerOnce, and WillLeaveScene removes the four
		// listeners added below, so each scene load needs a fresh Initialize to hear these events
		// again.
		EventManager.Instance.AddListenerOnce<ExitSceneEvent>(WillLeaveScene);
		
	
		EventManager.Instance.AddListener<LoadingFinishEnd>(OnFinishLoad);
		EventManager.Instance.AddListener<LoadingFinishStart>(OnFinishStart);
		
		EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.AddListener<TutorialPhaseChange>(TutorialStateChangeEvent);
	}
	
	public void PauseGame(bool isPaused)
	{
		// Before the first day's timer exists, timeScale alone holds the intro and so the timer's start.
		if (timeTask == null)
		{
			// While timeTask is null, this branch leaves the timer alone, since StartGame creates
			// it only after the intro's one-second scaled-time wait.
			Time.timeScale = isPaused ? 0 : 1;
		}
		else if (isPaused)
		{
			// Once the timer exists, pausing the task as well as zeroing timeScale means the timer
			// coroutine is held, not just fed zero deltaTime.
			timeTask.Pause();
			Time.timeScale = 0;
		}
		else
		{
			timeTask.Resume();
			Time.timeScale = 1;
		}
	}
	
	///!!-----******GAME METHODS*****-----!!///
	///!!---ROWS (SET 1)---!!
	public Fill FillForKey(short key)
	{
		// This and the other one-line accessors below pass the call straight to a serialized list,
		// with no checks added here, so unknown keys or levels behave however that list handles
		// them.
		return recipeList.FillForKey(key);
	}
	
	///!!---ROWS (SET 2)----!!
	public ServingCup RandomCup(CupSize size)
	{		
		return cupList.RandomCup(size);	
	}
	
		
	///!!---ROWS (SET 3/4)---!!
	public CupData GenerateRandomCup(PreferenceString drinkPref, int components)
	{
		// Each flag starts true only when that add-on kind is unavailable, which tells RandomFill
		// the kind is already spent. After each layer the flags also take RandomFill's picks, so a
		// kind is picked once per cup.
		bool[] addOnValues = new bool[]{false == addOnList.AreCondimentsAvailable(), false == addOnList.AreGarnishesAvailable(), false == runeList.AreRunesAvailable()};
		// The array's length becomes the cup's layer count, capped by the venue's largest cup
		// size, and each entry is the component count handed to RandomFill for that layer. The
		// cast below takes the CupSize enum's numeric value to be that layer count.
		int[] layers = Balance.SequenceGenerator(components, (int)venueList.GetCurrentVenue().maxCupSize, 3, true);
		
		CupData newCup = new CupData((CupSize)layers.Length);
		
		for (int i = 0; i < layers.Length; i++)
		{
			FillExtended fillEx = recipeList.RandomFill(layers[i], drinkPref.GetPreferenceList(), addOnValues);
			newCup.AddFill(fillEx.fill);
			
			// Merging with OR keeps a kind marked once any layer picked it, so later layers are
			// told not to pick it again.
			addOnValues[0] |= fillEx.condiment;
			addOnValues[1] |= fillEx.garnish;
			addOnValues[2] |= fillEx.rune;
		}
		
		// The flag is true either because a layer picked a condiment or because condiments were
		// unavailable from the start. A null result from the list is skipped, so the cup then
		// simply has no condiment.
		if (addOnValues[0] == true) // our condiment value is true
		{
			AddOnData addOnCondiment = addOnList.RandomCondiment();
			if (addOnCondiment != null)
			{
				newCup.AddAddOn(addOnCondiment);
			}
		}
		
		if (addOnValues[1] == true) // our garnish value is true
		{
			AddOnData addOnGarnish = addOnList.RandomGarnish();
			if (addOnGarnish != null)
			{
				newCup.AddAddOn(addOnGarnish);
			}
		}
		
		if (addOnValues[2] == true) // our rune value is true
		{
			RuneDetail newRune = runeList.RandomRune();
			if (newRune != null)
			{
				newCup.AddRune(newRune.RuneData());
			}
		}
		
		return newCup;
	}
	
	/// <summary>
	/// Builds a boss cup from the venue's boss order: its layer limit, essence count and add-on
	/// budget. Add-on kinds claim the budget in a fixed order, condiment then garnish then rune,
	/// and only when that kind is available. For example, a budget of 2 with all three kinds
	/// available gives a condiment and a garnish but no rune. A budget of 0 gives no add-ons.
	/// </summary>
	public CupData GenerateRandomSpecialCup(PreferenceString drinkPref)
	{
		int layers = venueList.GetBossOrder().layers;
		int essences = venueList.GetBossOrder().maxEssences;
		int addOns = venueList.GetBossOrder().maxAddOns;
		
		bool specialCondiment = false;
		bool specialGarnish = false;
		bool specialRune = false;
		if (addOns > 0 && addOnList.AreCondimentsAvailable())
		{
			specialCondiment = true;
			addOns--;
		}
		if (addOns > 0 && addOnList.AreGarnishesAvailable())
		{
			specialGarnish = true;
			addOns--;
		}
		if (addOns > 0 && runeList.AreRunesAvailable())
		{
			specialRune = true;
			addOns--;
		}
		
		// Unlike the ordinary cup, the essence count is spread across the boss order's layer
		// limit, and the last argument is false here where the ordinary cup passes true.
		int[] layersC = Balance.SequenceGenerator(essences, layers, 3, false);
		
		CupData newCup = new CupData((CupSize)layersC.Length);
		Fill newFill;
		
		for (int i = 0; i < layersC.Length; i++)
		{
			// Passing all three flags as true tells RandomFill that every add-on kind is already
			// spent, so the layers add only fills. The special add-ons come from the budget worked
			// out above.
			newFill = recipeList.RandomFill(layersC[i], drinkPref.GetPreferenceList(), new bool[]{true, true, true}).fill;
			newCup.AddFill(newFill);
		}
		
		if (specialCondiment == true) // our condiment value is true
		{
			AddOnData addOnCondiment = addOnList.RandomCondiment();
			if (addOnCondiment != null)
			{
				newCup.AddAddOn(addOnCondiment);
			}
		}
		
		if (specialGarnish == true) // our garnish value is true
		{
			AddOnData addOnGarnish = addOnList.RandomGarnish();
			if (addOnGarnish != null)
			{
				newCup.AddAddOn(addOnGarnish);
			}
		}
		
		if (specialRune == true) // our rune value is true
		{
			RuneDetail newRune = runeList.RandomRune();
			if (newRune != null)
			{
				newCup.AddRune(newRune.RuneData());
			}
		}

		return newCup;
	}
	
	public void SetAvailableFills(List<short> available)
	{
		recipeList.SetAvailableFills(available);
	}
	
	public void SetAvailableAddOns(List<int> available)
	{
		addOnList.SetAvailableAddOns(available);
	}
	
	public void SetAvailableRunes(int available)
	{
		runeList.SetAvailableRunes(available);
	}
	
	public void SetAvailableBoosters(int available)
	{
		boosterList.SetAvailableBoosters(available);
	}
	
	public void SetAvailableSnacks(int available)
	{
		snackList.SetAvailableSnacks(available);
	}
	
	/// <summary>
	/// Maps Small, Medium and Large to 1, 2 and 3. Any other value falls through to 0.
	/// </summary>
	static int MaxFillForCupSize(CupSize size)
	{
		switch(size)
		{
			case CupSize.Small:
				return 1;
			case CupSize.Medium:
				return 2;
			case CupSize.Large:
				return 3;
		}
		
		return 0;
	}
	
	///!!---ROWS (SET 6)---!!
	public AddOnDetail AddOnDetailForKey(string key, AddOnLevels levels)
	{
		return addOnList.AddOnDetailForKey(key, levels);
	}
	
	public AddOnBottle AddOnBottleForLevel(int level)
	{
		return addOnList.BottleForLevel(level);
	}

	public AddOnBox AddOnBoxForLevel(int level)
	{
		return addOnList.BoxForLevel(level);
	}
	
	///!!---ROWS (SET 7)---!!
	public BoosterDetail BoosterDetailForKey(string key)
	{
		return boosterList.BoosterDetailForKey(key);
	}
	
	///!!---ROWS (SET 8)---!!
	public CustomerData GetCustomerPreset(CustomerKey key)
	{
		return customerList.GetCustomerPreset(key);
	}

	///!!---ROWS (SET 9)---!!
	public List<OrderData> GenerateOrderList(PreferenceString drinkPref)
	{
		// Each order uses up part of a component budget, maxC: a drink takes the venue's per-order
		// count, cut down to what remains, and a snack takes 1. For example, with maxC 5 and three
		// orders, drinks rolling 4 and then 3 become 4 and 1, so the sum reaches 5 and the third
		// pass breaks. With maxC 0 the loop stops at once and the list is empty.
		List<OrderData> orders = new List<OrderData>();
		int orderSize = venueList.GetOrdersPerCustomer();
		
		int minC = venueList.GetMinComponents();
		int maxC = venueList.GetMaxComponents();
		int compSum = 0;
		
		for (int i = 0; i < orderSize; i++) //Generates the orders from data provided
		{
			if (compSum == maxC)
			{
				break;
			}
			
			// While snacks are locked every order is a drink. Otherwise a drink is chosen with
			// probability Balance.drinkOrderChance.
			if (snackList.AreSnacksLocked() || UnityEngine.Random.Range(0.0f, 1.0f) < Balance.drinkOrderChance)
			{
				int components = venueList.GetComponentsPerOrder();
				components = Mathf.Min(components, maxC - compSum);
				compSum += components;
				orders.Add(GenerateDrinkOrder(drinkPref, components));
			}
			else
			{
				compSum += 1;
				orders.Add(GenerateSnackOrder());
			}
		}
		
		// At most one booster order is added. It comes after the budget loop and does not count
		// against maxC.
		if (boosterList.AreBoostersAvailable() && UnityEngine.Random.Range(0.0f, 1.0f) < Balance.boosterOrderChance)
		{
			orders.Add(GenerateBoosterOrder());
		}
		
		return orders;
	}
	
	///!!!!!!!!!!----ORDERS FROM PRESET STRING----!!!!!!!!!!!
	public OrderData OrdersFromPresetString(string presetString)
	{
		// Parses '|'-separated fields, with the order type first. Type 0 is cup size, then
		// whitespace-separated fill keys, then comma-separated add-on indexes. Type 1 is a snack
		// index, and type 2 is a booster key. For example, "0|2|3 5|1,0" gives cup size value 2,
		// fills keyed 3 and 5, and add-on index 1, while the 0 is skipped. A field that fails
		// TryParse reads as 0, and too few fields throw when indexed.
		string[] splitAttributes = presetString.Split(new char[] { '|' });
		int index = 0;
		
		//OrderType
		int orderType = 0;
		Int32.TryParse(splitAttributes[index++], out orderType);
		
		if (orderType == 0) //drinks cup
		{
			int cupSize;
			Int32.TryParse(splitAttributes[index++], out cupSize);
			
			CupData cupData = new CupData((CupSize)cupSize);
			
			// Splitting on an empty separator array splits on whitespace. An unparseable fill
			// therefore becomes key 0 and is still looked up and added.
			string[] fills = splitAttributes[index++].Split(new char[0]);
			for (int i = 0; i < fills.Length; i++)
			{
				short value;
				short.TryParse(fills[i], out value);
				Fill newFill = recipeList.FillForKey(value);
				cupData.AddFill(newFill);
			}
			
			string addonsString = splitAttributes[index++];
			string[] addons = addonsString.Split(new char[] { ',' });
			for (int i = 0; i < addons.Length; i++)
			{
				int value = 0;
				Int32.TryParse(addons[i], out value);
				
				if (value > 0)
				{
					AddOnData newAddOn = addOnList.AddOnDataForIndex(value);
					cupData.AddAddOn(newAddOn);
				}
			}
			
			// Only the drink order's cup detail is random. The cup size comes from the string, not
			// from the number of fills.
			CupDetail cupDetail = cupList.RandomCupDetail(cupData.cupSize);
			return new DrinkOrderData(cupData, cupDetail);
		}
		
		///OrderData Snack = 1
		if (orderType == 1) 
		{
			int snackIndex; Int32.TryParse(splitAttributes[index++], out snackIndex);
			SnackDetail snackDetail = snackList.SnackDetailForIndex(snackIndex);
			// The snack's price follows the player's current upgrade level for its price key, so
			// the same preset pays more after upgrades.
			int priceLevel = PlayerData.Instance.LevelForKey(snackDetail.priceUpgradeKey);
			return new SnackOrderData(snackDetail.Data(priceLevel), snackDetail);
		}
		
		///OrderData Booster = 2
		if (orderType == 2)
		{
			string boosterKey = splitAttributes[index++];
			BoosterDetail boosterDetail = boosterList.BoosterDetailForKey(boosterKey);
			BoosterData boosterData = boosterDetail.BoosterData();
			
			return new BoosterOrderData(boosterData, boosterDetail);
		}
		// Any order type other than 0, 1 or 2 yields null.
		return null;
	}
	
	///!!---ROWS (SET 9)---!!
	DrinkOrderData GenerateDrinkOrder(PreferenceString drinkPref, int components)
	{
		CupData cupData = GenerateRandomCup(drinkPref, components);
		CupDetail cupDetail = cupList.RandomCupDetail(cupData.cupSize);
		return new DrinkOrderData(cupData, cupDetail);
	}
	
	///!!---ROWS (SET 10)---!!	
	public SnackOrderData GenerateSnackOrder()
	{
		SnackDetail detail = snackList.RandomSnackDetail();
		// As with preset snacks, the price level comes from the player's upgrade level for the
		// snack's price key.
		int priceLevel = PlayerData.Instance.LevelForKey(detail.priceUpgradeKey);
		
		return new SnackOrderData(detail.Data(priceLevel), detail);
	}

	///!!---ROWS (SET 12)---!!
	public BoosterOrderData GenerateBoosterOrder()
	{
		BoosterDetail boosterDetail = boosterList.RandomBooster();
		
		return new BoosterOrderData(boosterDetail.BoosterData(), boosterDetail);
	}
	
	///!!---MISCUALNOUS LIST----!!//
	public List<OrderData> GenerateSpecialOrderList(PreferenceString drinkPref)
	{
		List<OrderData> orders = new List<OrderData>();
		// A boss list holds the boss order's potion count of special drinks and then its snack
		// count of snacks. No booster is added here.
		for (int i = 0; i < venueList.GetBossOrder().potions; i++)
		{
			orders.Add(GenerateSpecialDrinkOrder(drinkPref));
		}
		
		for (int i = 0; i < venueList.GetBossOrder().snacks; i++)
		{
			orders.Add(GenerateSnackOrder());
		}
		
		return orders;
	}
	
	DrinkOrderData GenerateSpecialDrinkOrder(PreferenceString drinkPref)
	{
		CupData cupData = GenerateRandomSpecialCup(drinkPref);
		CupDetail cupDetail = cupList.RandomCupDetail(cupData.cupSize);
		return new DrinkOrderData(cupData, cupDetail);
	}

	public List<string> AssetsToLoad()
	{
		List<string> assetsToLoad = new List<string>();
		
		// The venue comes from the player's current venue index, and its background bundle is
		// always first in the list. Duplicate names across the three sources are not removed.
		VenueData venue = GetVenueForIndex(PlayerData.Instance.GetCurrentVenue());
		assetsToLoad.Add(venue.background.assetBundleName);

		foreach (var bundle in assetBundlesToLoad)
		{
			assetsToLoad.Add(bundle);
		}
		
		List<string> extraAssets = cupList.AssetsToLoad();
		if (extraAssets.Count > 0)
		{
			foreach (var asset in extraAssets)
			{
				assetsToLoad.Add(asset);
			}
		}
		
		return assetsToLoad;
	}
	
	///!!---ROWS (SET 14)---!!
	public int GetMixingCupCountForLevel(int level)
	{
		return miscList.GetMixingCupsForLevel(level);
	}
	
	///!!---ROWS (SET 16)---!!
	public float GetCleaningTimeForLevel(int level)
	{
		return miscList.GetCleaningTimeForLevel(level);
	}
	
	///!!---ROWS (SET 17)---!!
	public float GetTableTipIncreaseForLevel(int level)
	{
		return miscList.GetTableTipIncreaseForLevel(level);
	}
	
	///!!---ROWS (SET 18)---!!
	public float GetCounterPatienceIncreaseForLevel(int level)
	{
		return miscList.GetCounterPatienceIncreaseForLevel(level);
	}
	
	///!!---ROWS (SET 19)---!!
	public float GetBaseDayDuration()
	{
		return miscList.GetBaseDayDuration();
	}
	
	///!!---ROWS (SET 19)---!!
	public float GetCurrentDayDuration()
	{
		return miscList.GetCurrentDayDuration();
	}

	///!!---ROWS (SET 20)---!!
	public float GetCurrentPatienceBonus()
	{
		return miscList.GetCurrentPatienceBonus();
	}

	///!!---ROWS (SET 21)---!!
	public float GetCurrentTipBonus()
	{
		return miscList.GetCurrentTipBonus();
	}
	
		///!!---ROWS (SET 22)---!!
	public float GetGrillCookReduction(int level)
	{
		return miscList.GetCookingTimeReductionForLevel(level);
	}
	
	///!!---ROWS (SET 23)---!!
	public SnackDetail SnackDetailForKey(string key)
	{
		return snackList.SnackDetailForKey(key);
	}
	
	///!!---ROWS (SET 24)---!!
	public VenueData GetVenueForIndex(int index)
	{
		return venueList.GetVenueForIndex(index);
	}
	
	///!!---ROWS (SET 25)---!!
	public VenueData[] GetVenueList()
	{
		return venueList.GetVenueList();
	}
	
	///!!---ROWS (SET 26)---!!
	public string GetRandomCustomerForCurrentVenue(bool special)
	{
		int currentVenue = PlayerData.Instance.GetCurrentVenue();
		return venueList.GetRandomCustomerForVenue(currentVenue, special);
	}
	
	///!!---ROWS (SET 27)---!!
	public int GetBonusPerEmblem()
	{
		int currentVenue = PlayerData.Instance.GetCurrentVenue();
		return venueList.GetVenueForIndex(currentVenue).emblemBonus;
	}
	
	///!!---ROWS (SET 28)---!!
	public float GetArrivalRate()
	{
		// The venue's arrival rate minus the upgrade reduction. No lower bound is applied here.
		return venueList.GetArrivalRate() - miscList.GetCurrentArrivalRateReduction();
	}

	///!!---ROWS (SET 29)---!!
	public float GetAverageArrivalRate()
	{
		return venueList.GetAverageArrivalRate();
	}

	///!!---ROWS (SET 30)---!!
	public int GetCustomersPerArrival()
	{
		return venueList.GetCustomersPerArrival();
	}
	
	void StartPregame()
	{
		// Touch stays off while the pregame frame shows. StartGame turns it back on after the
		// intro.
		TouchManager.SetTouchEnabled(false);
		
		// FrameWillShow hands dayData to this frame, so ResetGame has to create the table before
		// this runs. Hiding the frame triggers StartIntro through FrameDidHide.
		Frame frame = Instantiate(pregameFramePrefab).GetComponent<Frame>();
		PPFrameManager.Instance.Show(frame, true);
		
		audioSource.clip = dayStartAudio;
		AudioManager.PlaySFX(audioSource);
		
	}
	
	void StartIntro()
	{
		Phase = GamePhase.Intro;
		StartCoroutine(IntroRoutine());
	}
		
	IEnumerator IntroRoutine()
	{
		Singleton<BGMPlayer>.Instance.bgmSource.Play();
		
		Frame frame = Instantiate(gameFramePrefab).GetComponent<Frame>();
		PPFrameManager.Instance.Show(frame, true);
		
		// The wait uses scaled time, so it lasts longer while timeScale is 0.
		yield return new WaitForSeconds(1.0f);
		
		StartGame();
	}
	
	/// <summary>
	/// runningTime counts up from 0 to maxTime. timeMult is 1/maxTime, used to turn the remaining
	/// time into a fraction.
	/// </summary>
	float runningTime;
	float maxTime;
	float timeMult;
	int dayCount;
	
	/// <summary>
	/// Holds one day's counters and results. ResetGame replaces it, gameplay callbacks add to it,
	/// EvaluatePlayer fills in the totals, and the pregame and evaluation frames read it.
	/// </summary>
	DataTable dayData;
	
	void InitializeGame()
	{
		maxTime = GetCurrentDayDuration();
		// For example, a 120-second day gives timeMult 1/120, so after 30 seconds
		// UpdateTimeDisplay reports (120 - 30) / 120 = 0.75.
		timeMult = 1.0f / maxTime;
		runningTime = 0;
		
		triggerCountdown = false;
		
		dayStartTime = Time.time;
		
		dayCount++;
		
		UpdateCoinDisplay();
		UpdateTimeDisplay();
	}
	
	public void StartGame()
	{
		InitializeGame();
		// timeTask is created only here, so PauseGame and StopTime find it null before the first
		// day starts.
		timeTask = new Task(this, TimerRoutine(), false);
		timeActive = true;
		
		TouchManager.SetTouchEnabled(true); // in case it was disabled in the frame
		Singleton<TutorialManager>.Instance.LoadCurrentDay();
		
		// timeActive was set just above, so the task starts here. Later changes go through
		// StopTime.
		if (timeActive)
		{
			timeTask.StartOrResume();
		}
		
		Phase = GamePhase.Game;
	}
	
	IEnumerator TimerRoutine()
	{
		while (runningTime < maxTime)
		{
			runningTime += Time.deltaTime;
			UpdateTimeDisplay();
			
			// With maxTime 60 the countdown clip fires on the first frame at or past 50 seconds. A
			// day shorter than ten seconds fires it on the first frame.
			if (runningTime >= maxTime - 10f && triggerCountdown == false)
			{
				audioSource.clip = countdownAudio;
				AudioManager.PlaySFX(audioSource);
				triggerCountdown = true;
			}
			
			yield return null;
		}
		
		// The routine only reports that time is up. Ending the day is left to listeners of
		// TimeRoutineEvent.
		if (EventManager.Instance != null)
		{
			EventManager.Instance.TriggerEvent(new TimeRoutineEvent());
		}
	}
	
	public void ForceEndDay()
	{
		// The timer loop sees this on its next step and exits. While the task is paused, the day
		// does not end until it resumes.
		runningTime = maxTime;
	}
	
	public void PlayDayEndAudio()
	{
		// The music fades over half a second, and then FadeOutBGM plays the day-end clip.
		StartCoroutine(FadeOutBGM(.5f));
	}
	
	public void StartOutro()
	{		
	
		Phase = GamePhase.Outro;
		
		// When the current frame is the game frame, hiding it leads through FrameDidHide to
		// StartPostGame.
		PPFrameManager.Instance.HideCurrent(true);
		TouchManager.SetTouchEnabled(false);
	}
	
		
	IEnumerator OutroWaitRoutine()
	{
		// Waits five seconds of scaled time, then waits on ClearTable of the WorkArea found in the
		// scene.
		yield return new WaitForSeconds(5f);
		
		WorkArea workArea = (WorkArea)FindObjectOfType(typeof(WorkArea));
		yield return workArea.ClearTable();
	}
	
	public void StartPostGame()
	{
		// The tutorial's DAY_DID_END condition is raised before the phase changes to Postgame.
		EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DAY_DID_END"));
	
		Phase = GamePhase.Postgame;
		
		StartCoroutine(PostGameRoutine(0.5f));
	}
	
	public IEnumerator PostGameRoutine(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// The evaluation runs before the frame is created, so FrameWillShow passes it a dayData
		// that already holds the totals.
		EvaluatePlayer();
		
		Frame frame = Instantiate(evalFramePrefab).GetComponent<Frame>();			
		PPFrameManager.Instance.Show(frame, true);
		
		Singleton<TutorialManager>.Instance.LoadEndDay();
	}
	
	public IEnumerator FadeOutBGM(float duration)
	{
		while (Singleton<BGMPlayer>.Instance.bgmSource.volume > 0)
		{
			// Volume falls by deltaTime/duration each frame, so with duration 0.5 a volume of 1
			// reaches 0 in about half a second. Because deltaTime is scaled, the fade stalls while
			// timeScale is 0.
			Singleton<BGMPlayer>.Instance.bgmSource.volume -= Time.deltaTime / duration;
			yield return null;
		}
		
		Singleton<BGMPlayer>.Instance.bgmSource.Stop();
		// Volume is set back to the music setting only after Stop, so the next Play starts at full
		// volume.
		Singleton<BGMPlayer>.Instance.bgmSource.volume = AudioManager.musicVolume;
	
		audioSource.clip = dayEndAudio;
		AudioManager.PlaySFX(audioSource);
	}
	
	/// <summary>
	/// Turns the day's counters into satisfaction, mastery, challenge bonuses, an optional boost
	/// and a coin total. It then pays the player, writes venue and daily stats, runs the trackers,
	/// saves the three work managers and the player data. It increments days played, consumes a
	/// boost and pays coins on each call, so it must run once per day.
	/// </summary>
	void EvaluatePlayer()
	{	
		int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		
		IncreaseDaysPlayedForCurrentVenue();
		
		int customersHappy = dayData.IntForKey("CUSTOMERS_HAPPY_KEY");
		int customersAngry = dayData.IntForKey("CUSTOMERS_ANGRY_KEY");
		int customersMissed = dayData.IntForKey("CUSTOMERS_MISSED_KEY");
		int customersServed = customersHappy + customersAngry;
		
		int drinksServed = dayData.IntForKey("DRINKS_SERVED_KEY");
		int snacksServed = dayData.IntForKey("SNACKS_SERVED_KEY");
		int drinksWasted = dayData.IntForKey("DRINKS_WASTED_KEY");
		int snacksWasted = dayData.IntForKey("SNACKS_WASTED_KEY");
		
		int goodsServed = drinksServed + snacksServed;
		int goodsWasted = drinksWasted + snacksWasted;
		
		
		float totalCustomerSatisfaction = dayData.FloatForKey("CUSTOMERS_SATISFACTION_KEY");
		// customersServed is happy plus angry.
		float customerSatisfaction = customersServed == 0 ? 0.0f : totalCustomerSatisfaction / customersServed;
		dayData.SetFloatForKey("SATISFACTION_ON_DAY", customerSatisfaction);
		
		float customerMasteryPercentage;
		if (customersHappy + customersAngry == 0)
		{
			customerMasteryPercentage = 0.0f;
		}
		else
		{
			// For example, 6 happy and 2 angry give 0.75. Missed customers take no part in this.
			customerMasteryPercentage = ((float)customersHappy / (customersHappy + customersAngry));
		}	
		
		
		float goodsMasteryPercentage;
		if (goodsServed + goodsWasted == 0)
		{
			goodsMasteryPercentage = 0.0f;
		}
		else
		{
			goodsMasteryPercentage = ((float)goodsServed / (goodsServed + goodsWasted));
		}
		
		// Continuing the example, 9 goods served and 1 wasted give 0.9, so mastery is (0.75 + 0.9)
		// / 2 = 0.825.
		float mastery = (customerMasteryPercentage + goodsMasteryPercentage) / 2;
		
		dayData.SetIntForKey("GOODS_SOLD", goodsServed);
		dayData.SetIntForKey("GOODS_WASTED", goodsWasted);
		dayData.SetFloatForKey("LEVEL_MASTERY", mastery);
		
		//Daily Challenges handled here
		if (dayData.IntForKey("CUSTOMERS_HAPPY_KEY") >= dayData.IntForKey("TARGET_CUSTOMERS"))
		{
			// Each of the three challenges met adds the venue's emblem bonus to BONUS_KEY.
			// TARGET_CUSTOMERS was set by ResetGame.
			dayData.AddFloatForKey("BONUS_KEY", venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_1", 1);
		}
		
		// On a day with no customers, both tip count and happy count are 0 and there are no angry
		// customers, so this challenge is met. The waste challenge below is met too.
		if (dayData.IntForKey("CUSTOMERS_LEFT_TIP_KEY") == dayData.IntForKey("CUSTOMERS_HAPPY_KEY") && dayData.IntForKey("CUSTOMERS_ANGRY_KEY") == 0)
		{
			dayData.AddFloatForKey("BONUS_KEY", venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_2", 1);
		}
		
		// This reads GOODS_WASTED, which was written a few lines above, so that write has to stay
		// ahead of this check.
		if (dayData.IntForKey("GOODS_WASTED") == 0)
		{
			dayData.AddFloatForKey("BONUS_KEY", venueList.GetCurrentVenue().emblemBonus);
			dayData.SetIntForKey("DAILY_TASK_3", 1);
		}
		
		//EARNINGS_KEY + TIPS_KEY + BONUS_KEY = TOTAL;	
		float earnings = dayData.FloatForKey("EARNINGS_KEY");
		float tips = dayData.FloatForKey("TIPS_KEY");
		float bonus = dayData.FloatForKey("BONUS_KEY");
		float boostEarnings = 0.0f;
		
		// While the venue has boosts left, the boost equals earnings plus tips plus bonus, floored
		// at 0, which doubles the day's total, and one boost is used. For example, 100 + 20 + 30
		// gives a boost of 150 and a total of 300.
		if (PlayerData.Instance.LevelForKey("VENUE" + venueIndex+ "_BOOSTS_LEFT") > 0)
		{
			boostEarnings = earnings + tips + bonus;
			
			if (boostEarnings < 0)
			{
				boostEarnings = 0.0f;
			}
		
			dayData.SetFloatForKey("BOOST_KEY", boostEarnings);
		
			PlayerData.Instance.IncrementKey("VENUE" + venueIndex + "_BOOSTS_LEFT", -1);
		}
		
		float total = earnings + tips + bonus + boostEarnings;
		
		// The stored total is truncated to an int, but EarnCoins below receives the full float.
		dayData.SetIntForKey("TOTAL_EARNINGS", (int)total);
		
		// The balance before payment is saved together with a flag, so the coin change can be
		// animated from the old value.
		PlayerData.Instance.SetFloatValue("PREVIOUS_DAY_COINS", PlayerData.Instance.CurrentCoins);
		PlayerData.Instance.SetKeyValue("ANIMATE_PREVIOUS_DAY_COINS", 1);
		
		PlayerData.Instance.EarnCoins(total);
		// dayData is new each day, so adding to BALANCE_KEY records the balance after payment.
		dayData.AddFloatForKey("BALANCE_KEY",  PlayerData.Instance.CurrentCoins);
		
		
		float dayTime = Time.time - dayStartTime;
		dayData.AddFloatForKey("DAY_TIME_KEY", dayTime);
		
		//The rest of the stats tracking
		
		//Venue Stats
		PlayerData.Instance.IncrementKey("VENUE" + venueIndex + "_CUSTOMERS", customersServed);
		PlayerData.Instance.IncrementKey("VENUE" + venueIndex + "_EARNINGS", (int)total);
		// The day's average satisfaction is truncated to an int before it is added to the venue
		// total.
		PlayerData.Instance.IncrementKey("VENUE" + venueIndex + "_SATISFACTION", (int)customerSatisfaction);
		
		//daily stats
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_COINS", string.Concat(total, string.Empty));
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_CUSTOMERS", string.Concat(customersHappy, string.Empty));
		PlayerData.Instance.AppendUpgradeString("STATS_DAILY_GOODS", string.Concat(goodsServed, string.Empty));
		
		//venue daily stats
		PlayerData.Instance.AppendUpgradeString("VENUE" + venueIndex + "_STATS_DAILY_COINS", string.Concat(total, string.Empty));
		PlayerData.Instance.AppendUpgradeString("VENUE" + venueIndex + "_STATS_DAILY_CUSTOMERS", string.Concat(customersHappy, string.Empty));
		PlayerData.Instance.AppendUpgradeString("VENUE" + venueIndex + "_STATS_DAILY_GOODS", string.Concat(goodsServed, string.Empty));
		
		//Hotspot tracking
		StatsTracker.AddToStats(dayData);
		
		//Level Task tracking
		StatsTracker.TrackVenueGoals(dayData, venueList.GetCurrentVenue().venueGoals);
		
		//Achievement tracking
		StatsTracker.ReportAchievements(achievementsList.GetAchievementsList());
		
		//Unlock Tracking
		didUnlock = unlocks.CheckUnlocks();
		
		// Each manager must be present in the scene. FindObjectOfType returns null when none is
		// found.
		DispenserManager dManager = (DispenserManager)FindObjectOfType(typeof(DispenserManager));
		dManager.SaveFills();
		
		AddOnManager aoManager = (AddOnManager)FindObjectOfType(typeof(AddOnManager));
		aoManager.SaveAddons();
		
		BoosterManager bManager = (BoosterManager)FindObjectOfType(typeof(BoosterManager));
		bManager.SaveBoosters();
		
		// The ad counter drops by one on each evaluated day and again in WillExit.
		int showLevelAd = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD");
		showLevelAd--;
		PlayerData.Instance.SetKeyValue("SHOW_LEVEL_AD", showLevelAd);
		
		PlayerManager.Instance.Save();		
	}
	
	public void IncreaseDaysPlayedForCurrentVenue()
	{
		// Builds the key from the VENUE_ACTIVE level, for example "VENUE2_DAYS" when that level is
		// 2.
		string key = "VENUE" + PlayerData.Instance.LevelForKey("VENUE_ACTIVE") + "_DAYS";
		PlayerData.Instance.IncrementKey(key);
	}
	
	///!!-----******FRAME CALLBACK METHODS*****-----!!///
	public void FrameDidFocus(Frame frame)
	{

	}
	
	public void FrameDidUnfocus(Frame frame)
	{
		
	}
	
	public void FrameDidShow(Frame frame)
	{

	}
	
	public void FrameDidHide(Frame frame)
	{
		// These two branches drive the day sequence: the pregame frame leads to the intro, and the
		// game frame leads to the post-game evaluation.
		if (frame.Identifier == "GAMEFRAME")
		{
			StartPostGame();
		}
		else if (frame.Identifier == "PREGAMEFRAME")
		{
			StartIntro();
		}
	}
	
	public void FrameWillShow(Frame frame)
	{	
		// Both frames receive the same live dayData table, before EvaluatePlayer for the pregame
		// frame and after it for the evaluation frame.
		if (frame.Identifier == "EVALFRAME")
		{
			EvalFrame eFrame = (frame as EvalFrame);
			eFrame.SetData(dayData);
		}
		else if (frame.Identifier == "PREGAMEFRAME")
		{
			PregameFrame pFrame = (frame as PregameFrame);
			pFrame.SetData(dayData);
		}
	}

	public void FrameWillHide(Frame frame)
	{
		
	}
	
	///!!--------EVENT CALLBACK METHODS----------!!
	///!!GAME TRIGGERED!!
	public void Earn(float earnings, float tip)	//Game Happens
	{
		Debug.Log("EARNED: (" + earnings + "," + tip + ")");
		// Earnings and tips are kept apart so EvaluatePlayer can total them separately and the
		// coin display can show their sum.
		dayData.AddFloatForKey("EARNINGS_KEY", earnings);
		dayData.AddFloatForKey("TIPS_KEY", tip);
		UpdateCoinDisplay();
	}
	
	///!!--Stat Setters from Game--!!
	////ORDER TYPES SOLD
	public void Spend(float value)
	{
		// Spending lowers only EARNINGS_KEY and can take it below zero. The boost in
		// EvaluatePlayer is floored at 0, but the total is not.
		dayData.SubtractFloatForKey("EARNINGS_KEY", value);
		UpdateCoinDisplay();
	}
	
	public void CustomerLeft(string race, float satisfactionLevel)
	{
		dayData.AddIntForKey("CUSTOMERS_ANGRY_KEY", 1);
		dayData.AddFloatForKey("CUSTOMERS_SATISFACTION_KEY", satisfactionLevel);
		// An angry customer still counts toward served customers and the satisfaction average. The
		// race key is upper-cased, so "x" becomes "X_ANGRY_KEY".
		dayData.AddIntForKey(race.ToUpper() + "_ANGRY_KEY", 1);
	}
	
	public void CustomerMissed()
	{
		dayData.AddIntForKey("CUSTOMERS_MISSED_KEY", 1);
	}

	public void CustomerLeftHappy(string race, float satisfactionLevel, float serveTime)
	{
		dayData.AddIntForKey("CUSTOMERS_HAPPY_KEY", 1);
		dayData.AddFloatForKey("CUSTOMERS_SATISFACTION_KEY", satisfactionLevel);
		
		// Only happy customers at satisfaction 3 or above count as tippers, which the second daily
		// challenge compares with the happy count.
		if (satisfactionLevel >= 3.0f)
		{
			dayData.AddIntForKey("CUSTOMERS_LEFT_TIP_KEY", 1);
		}
		
		//race workaround currently
		dayData.AddIntForKey(race.ToUpper() + "_SERVED_KEY", 1);
		dayData.AddFloatForKey(race.ToUpper() + "_TOTAL_SATISFACTION_KEY", satisfactionLevel);
		
		// Keeps the fastest serve time, with 0 standing for no time recorded yet.
		if (dayData.FloatForKey("SERVE_TIME_KEY") > serveTime || dayData.FloatForKey("SERVE_TIME_KEY") == 0.0f)
		{
			dayData.SetFloatForKey("SERVE_TIME_KEY", serveTime);
		}
		
		int customersHappy = dayData.IntForKey("CUSTOMERS_HAPPY_KEY");
		
		EventManager.Instance.TriggerEvent(new CustomerServeEvent(customersHappy));
	}
	
	////DRINKS SOLD
	public void DrinkWasServed(CupData cupData)
	{
		dayData.AddIntForKey("DRINKS_SERVED_KEY", 1);
		// The cup size's numeric value is used in the key, together with complexity and full fill
		// value per layer.
		dayData.AddIntForKey("LAYER" + (int)cupData.cupSize + "_POTIONS_SOLD_KEY", 1);
		foreach (Fill fill in cupData.fills)
		{
			dayData.AddIntForKey("MIX" + fill.GetComplexity() + "_SOLD_KEY", 1);
			dayData.AddIntForKey("COLOR" + fill.FillValue + "_SOLD_KEY", 1);
			
			short[] singleColors = new short[] { 1, 2, 4, 8, 16 };
			for (int i = 0; i < singleColors.Length; i++)
			{
				// FillValue is treated as a bit set of five single colors. For example, a value of
				// 5 contains bits 1 and 4, so COLOR1 and COLOR3 component counts each rise by one.
				if ((fill.FillValue & singleColors[i]) == singleColors[i])
				{
					dayData.AddIntForKey("COLOR" + (i + 1) + "_COMPONENT_SOLD_KEY", 1);
				}
			}
		}
		foreach (AddOnData addon in cupData.addOns)
		{
			// Add-on indexes 0 to 2 count as condiments 1 to 3, and index 3 onward counts as
			// garnishes from 1, so index 3 becomes GARNISH1.
			if (addon.index < 3)
			{
				dayData.AddIntForKey("CONDIMENT" + (addon.index + 1) + "_SOLD_KEY", 1);
			}
			else
			{
				dayData.AddIntForKey("GARNISH" + (addon.index - 2) + "_SOLD_KEY", 1);
			}
		}
		foreach (RuneData rune in cupData.runes)
		{
			dayData.AddIntForKey("RUNE" + (rune.Index + 1) + "_SOLD_KEY", 1);
		}
	}
	
	public void DrinkWasWasted()
	{
		dayData.AddIntForKey("DRINKS_WASTED_KEY", 1);
	}
	
	public void SnackWasServed(SnackData snackData)
	{
		dayData.AddIntForKey("SNACKS_SERVED_KEY", 1);
		dayData.AddIntForKey(snackData.key.ToUpper() + "_SOLD_KEY", 1);
	}

	public void BoosterWasServed(BoosterData boosterData, string race)
	{
		dayData.AddIntForKey("BOOSTER" + (boosterData.index + 1) + "_SOLD_KEY", 1);
		// Each booster served adds to a total count and to a count for the receiving race.
		dayData.AddIntForKey("BOOSTER" + (boosterData.index + 1) + "_TO_" + race.ToUpper() + "_SOLD_KEY", 1);
	}
	
	//DISPENSERS USED
	public void DispenserWasUsed(int index)
	{
		// Dispenser keys are 1-based, so index 0 is counted under DISPENSER1_USED_KEY.
		int id = index + 1;
		dayData.AddIntForKey("DISPENSER" + id + "_USED_KEY", 1);
	}
	
	private void UpdateTimeDisplay()
	{
		if (EventManager.Instance != null)
		{
			// Sends the remaining time as a fraction, from 1 at the start down to 0 at the end.
			float time = (maxTime - runningTime) * timeMult; // Quick maffs
			EventManager.Instance.TriggerEvent(new TimeChangeEvent(time));
		}
	}
	
	private void UpdateCoinDisplay()
	{
		if (EventManager.Instance != null)
		{
			// The running coin display shows earnings plus tips only. Bonuses and boosts appear
			// only after EvaluatePlayer.
			float coins = dayData.FloatForKey("EARNINGS_KEY") + dayData.FloatForKey("TIPS_KEY");
			EventManager.Instance.TriggerEvent(new CoinChangeEvent(coins));
		}
	}
	
	public void WillExit()
	{
		// Leaving mid-day lowers the ad counter and saves, just as a completed day does.
		int showLevelAd = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD");
		showLevelAd--;
		PlayerData.Instance.SetKeyValue("SHOW_LEVEL_AD", showLevelAd);
		
		PlayerManager.Instance.Save();	
	}
	
	public void PlayNextDay()
	{
		//Daily Reset
		if (didUnlock)
		{
			didUnlock = false;
			// After an unlock the whole "Game" scene reloads instead of resetting in place, which
			// runs the load events and so PlayNextDay again.
			PPFrameManager.Instance.NavigateToScene("Game");
		}
		else
		{
			ResetGame();
		}
		didUnlock = false;
	}	
	
	///!!!!!!!!-------RESET GAME AND DATA--------!!!!!!!
	private void ResetGame()
	{	
		// A fresh table clears every counter from the previous day before the pregame frame reads
		// it.
		dayData = new DataTable();
		dayData.SetStringForKey("LEVEL_NAME_KEY", venueList.GetCurrentVenue().name);
		
		
		// When the day count for the venue leaves remainder 9 modulo 10, one day in ten, the
		// happy-customer target is 1. Otherwise it is the base duration divided by the average
		// arrival rate, rounded down, so 180 / 12 gives 15.
		if (PlayerData.Instance.GetDaysForCurrentVenue() % 10 == 9)
		{
			dayData.SetIntForKey("TARGET_CUSTOMERS", 1);
		}
		else
		{
			dayData.SetIntForKey("TARGET_CUSTOMERS", Mathf.FloorToInt(GetBaseDayDuration() / GetAverageArrivalRate()));
		}
		
		StartPregame();
	}
	
	public void OnFinishStart(LoadingFinishStart finishEvent)
	{
		Debug.Log("DID FINISH Start!");
		
		// Upgrades load here, before OnFinishLoad starts the day. The music is stopped until
		// IntroRoutine plays it.
		UpgradeManager.Instance.Load();

		Singleton<BGMPlayer>.Instance.bgmSource.Stop();
	}
	
	public void OnFinishLoad(LoadingFinishEnd finishEvent)
	{
		Debug.Log("DID FINISH LOADING!");
		// Loading finishing is what starts each day in a newly loaded scene.
		PlayNextDay();
	}
	
	public void WillLeaveScene(ExitSceneEvent exitEvent)
	{
		// The frame callback is cleared only when it still points here, so a callback that
		// something else set is left alone.
		if (PPFrameManager.Instance.callback == this)
		{
			PPFrameManager.Instance.callback = null;
		}
		
		EventManager.Instance.RemoveListener<LoadingFinishEnd>(OnFinishLoad);
		EventManager.Instance.RemoveListener<LoadingFinishStart>(OnFinishStart);
		
		EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.RemoveListener<TutorialPhaseChange>(TutorialStateChangeEvent);
	}

	public void Start()
	{
		// Registering as the frame callback is what sends FrameDidHide and FrameWillShow here, and
		// with them the day sequence.
		if (PPFrameManager.Instance.callback != this)
		{
			PPFrameManager.Instance.callback = this;
		}
	}
	
	Task timeTask;
	bool timeActive;
	
	/// <summary>
	/// Assumes StartGame has already created timeTask. A call before that finds it null.
	/// </summary>
	void StopTime(bool shouldStop)
	{
		timeActive = !shouldStop;
		if (timeActive)
		{
			timeTask.StartOrResume();
		}
		else
		{
			timeTask.Pause();
		}
	}
	
	public void TutorialEventReceived(TutorialActionEvent tutorialEvent)
	{
		if (tutorialEvent.eventKey == "PauseTimeAction")
		{
			string isPausedString = tutorialEvent.table.GetValueForKey("IsPaused");
			
			bool isPaused;
			// A missing or unparseable IsPaused value parses as false, which resumes the timer.
			Boolean.TryParse(isPausedString, out isPaused);
			
			StopTime(isPaused);
			
		}
		else if (tutorialEvent.eventKey == "ActivateTouchAction")
		{
			string isActiveString = tutorialEvent.table.GetValueForKey("IsActive");
			
			bool isActive;
			Boolean.TryParse(isActiveString, out isActive);
			
			TouchManager.SetTouchEnabled(isActive);
			
			ActionSearchTable searchTable = tutorialEvent.table;
			
			// The enabled touch categories are rebuilt from the event. Every entry except the
			// IsActive flag is enabled by its value, so an event with only IsActive leaves no
			// categories.
			TouchManager.ClearCategories();
		
			if (searchTable.Count > 0)
			{
				foreach(ActionKeyPair keyPair in searchTable)
				{
					if (keyPair.key != "IsActive")
					{
						TouchManager.AddEnabledCategory(keyPair.value);
					}
				}
			}
		}
	}
	
	public void TutorialStateChangeEvent(TutorialPhaseChange tutorialEvent)
	{
		if (tutorialEvent.state == TutorialPhase.Ended)
		{
		}
	}
}
