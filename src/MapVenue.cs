/*
 * A pressable map venue. LoadVenueData configures it from map data: collider, sprite bundle,
 * position, a label on the game canvas, and goal progress. If the venue is not yet revealed, it
 * also covers it with bouncing fog sprites. Event handlers react to the end of loading, purchases,
 * boosts and coin earnings, and each reads PlayerData keys built from venueValue. The shader float
 * "_Progress" is 1 for a sepia (locked) look and 0 for full colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.UI;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SpriteRenderer))]
public class MapVenue : MonoBehaviour, IPointerClickHandler {

	public class VenuePurchaseEvent : GameEvent {}

	public class EarnCoinsFromVenueEvent : GameEvent { }

	public class VenueBoostedEvent : GameEvent { }

	/// <summary>
	/// Days needed at the previous venue before this one can be revealed or pressed.
	/// </summary>
	const int VENUE_UNLOCK_DAY = 30;

	SpriteRenderer spriter;
	public bool canPress;
	public bool tutorialLock;

	public GameObject mapspritePrefab;

	/// <summary>
	/// Fog sprites created by LoadVenueData for an unrevealed venue; DidFinishLoading animates them
	/// out.
	/// </summary>
	public List<MapSprite> instances;

	public MapManager parentManager;

	public JellyBouncer bouncer;

    public int venueIndex;

    /// <summary>
    /// Built in LoadVenueData from venueValue; for example, venueValue 2 gives "VENUE2_ISSHOWN" and
    /// "VENUE2_BOOSTS_LEFT".
    /// </summary>
    string venueShownKey;
	string venueBoostsKey;

	public ParticleSystem particleSystem;
	public ParticleSystem boostParticleSystem;
	public AudioClip didPressClip;
	public AudioClip didUnlockClip;
	public AudioSource audioSource;

	MapVenueLabel label;

	void Awake() {
		this.spriter = GetComponent<SpriteRenderer>();
		this.instances = new List<MapSprite>();
		this.bouncer = GetComponent<JellyBouncer>();
	}

	MapVenueData data;
	public GameObject mapVenuePrefab;

	/// <summary>
	/// Callback for the bundle load started in LoadVenueData. The argument is ignored, and the
	/// sprite is looked up by the stored asset name.
	/// </summary>
	void DidLoadSprite(string spritename) {
		if (spriter != null) {
			spriter.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.spriteDetail.assetName, typeof(Sprite));
		}
	}

    /// <summary>
    /// Index 0 always passes. Any other index needs the previous venue's "_DAYS" value to be at
    /// least 30; for example, index 3 reads "VENUE2_DAYS".
    /// </summary>
    bool HasEnoughDays(int index) {

        if (index - 1 >= 0) {
            int daysPlayed = PlayerData.Instance.LevelForKey("VENUE"+(index-1)+"_DAYS");
            return daysPlayed >= VENUE_UNLOCK_DAY;
        }
        return true;
    }

	/// <summary>
	/// Runs at every loading end. The shown flag limits the reveal to one time.
	/// </summary>
	void DidFinishLoading(LoadingFinishEnd end) {
		int venueIsShown = PlayerData.Instance.LevelForKey(venueShownKey);
		if (venueIsShown == 0 && HasEnoughDays(data.venueValue)) {
			// Setting the flag means later loads skip the reveal, and LoadVenueData spawns no fog.
			PlayerData.Instance.SetKeyValue(venueShownKey, 1);
			foreach (var instance in instances) {
				instance.AnimateOut();
			}
			label.gameObject.SetActive(true);

            label.GetComponent<Animator>().SetBool("ShowName", true);

			// A venue counts as unlocked when VENUES_UNLOCKED is greater than its venueValue. With
			// no boosts stored the boost option shows; otherwise the boosted state replaces the
			// name.
			if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") > data.venueValue) {
				label.GetComponent<Animator>().SetBool("ShowProgress", true);
				if (PlayerData.Instance.LevelForKey(venueBoostsKey) == 0) {
					label.GetComponent<Animator>().SetBool("ShowBoost", true);
				} else {
					label.GetComponent<Animator>().SetBool("ShowBoosted", true);
                    label.GetComponent<Animator>().SetBool("ShowName", false);
				}
			}

		}
	}

	void DidPurchaseEvent(VenuePurchaseEvent purchaseEvent) {

		// Reacts only to the purchase that unlocked this venue; for example, venue 2 reacts when
		// VENUES_UNLOCKED becomes 3.
		if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") == data.venueValue+1) {
			label.GetComponent<Animator>().SetBool("ShowProgress", true);
			label.GetComponent<Animator>().SetBool("ShowBoost", true);
			StartCoroutine(AnimateSepia());
		}
	}

	void DidBoostVenue(VenueBoostedEvent boostEvent) {

		// Every venue receives this event; only venues with stored boosts switch their label to
		// the boosted state.
		if (PlayerData.Instance.LevelForKey(venueBoostsKey) > 0) {
			label.GetComponent<Animator>().SetBool("ShowBoost", false);
            label.GetComponent<Animator>().SetBool("ShowName", false);
			label.GetComponent<Animator>().SetBool("ShowBoosted", true);
			label.SetBoostQuantity(PlayerData.Instance.LevelForKey(venueBoostsKey));
		}
	}

	/// <summary>
	/// Fades "_Progress" from 1 toward 0 over about one second, then plays the unlock bounce,
	/// particles and sound. The clamp keeps the value at or above 0, so the loop ends once it
	/// reaches 0.01 or below.
	/// </summary>
	IEnumerator AnimateSepia() {
		float progress = 1;
		while (Mathf.Abs(progress) > 0.01F) {
			spriter.material.SetFloat("_Progress", progress);
			progress -= Time.deltaTime;
			progress = Mathf.Clamp(progress, 0f, 1f);
			yield return null;
		}
		spriter.material.SetFloat("_Progress", 0);
		bouncer.Bounce();
		particleSystem.Play();
		// The playing sound is stopped before the clip is swapped.
		audioSource.Stop();
		audioSource.clip = didUnlockClip;
		AudioManager.PlaySFX(audioSource);
	}

	/// <summary>
	/// Plays the same effects as the end of AnimateSepia, without the fade.
	/// </summary>
	public void AnimateSparks() {
		bouncer.Bounce();
		particleSystem.Play();
		audioSource.Stop();
		audioSource.clip = didUnlockClip;
		AudioManager.PlaySFX(audioSource);
	}

	public void VenueBoosted() {
		boostParticleSystem.Play();
	}

	/// <summary>
	/// Call once after instantiation, with parentManager already set. venueData supplies the name,
	/// goals and index used for the label.
	/// </summary>
	public void LoadVenueData(MapVenueData data, VenueData venueData) {

		this.data = data;
		this.venueIndex = data.venueValue;

		this.venueShownKey = "VENUE"+data.venueValue+"_ISSHOWN";
		this.venueBoostsKey = "VENUE"+data.venueValue+"_BOOSTS_LEFT";

		GenericButton button = GetComponent<GenericButton>();
		button.category = "MAP_VENUE_"+data.unlockKey;

		GetComponent<BoxCollider2D>().offset = data.colliderOffset;
		GetComponent<BoxCollider2D>().size = data.colliderSize;

		// The sprite is assigned in DidLoadSprite when the loader calls back.
		AssetLoader.Instance.LoadAssetBundle(data.spriteDetail.assetBundleName, DidLoadSprite);
		transform.localPosition = data.position;

        
        GameObject labelObject = Instantiate(mapVenuePrefab);
        label = labelObject.GetComponent<MapVenueLabel>();
        label.mapVenue = this;

		// The label gets both the previously stored goal progress and the newly computed one. The
		// new value is then stored, so the next load starts from it.
		float originalProgress = PlayerData.Instance.FloatForKey("VENUE"+venueData.index+"_GOAL_PROGRESS");
		float progress = StatsTracker.GetVenueGoalsProgress(venueData.venueGoals);

		label.SetProgressValues(originalProgress, progress);

		PlayerData.Instance.SetFloatValue("VENUE"+venueData.index+"_GOAL_PROGRESS", progress);

        label.SetText(venueData.name);
        // The label is parented to the canvas tagged "GameCanvas", not to this venue, and it is
        // placed at the world position labelPos.
        labelObject.transform.SetParent(GameObject.FindWithTag("GameCanvas").transform);
        labelObject.transform.localScale = Vector3.one; 
		labelObject.transform.position = data.labelPos;

		label.SetBoostQuantity(PlayerData.Instance.LevelForKey(venueBoostsKey));

		// canPress follows the same day rule used for revealing.
		if (HasEnoughDays(data.venueValue)) {
			canPress = true;
		} else {
			canPress = false;
		}

		int venueIsShown = PlayerData.Instance.LevelForKey(venueShownKey);

		// A revealed venue shows its name. A hidden venue hides its label and spawns fog sprites
		// with phase offsets 1, 2 and so on, so they wobble out of step.
		if (venueIsShown != 0) {
			label.gameObject.SetActive(true);
            label.GetComponent<Animator>().SetBool("ShowName", true);
		} else {
            label.GetComponent<Animator>().SetBool("ShowName", false);
			label.gameObject.SetActive(false);
			float offset = 0.0F;
			foreach (MapSpriteInstance instanceData in data.instances) {
				offset += 1;
				AssetLocation location = parentManager.mapAssets.AssetLocationForKey(instanceData.key);
				GameObject instance = Instantiate(mapspritePrefab);
				instance.transform.SetParent(transform);
				instance.GetComponent<MapSprite>().LoadMapSprite(instanceData, location);
				instances.Add(instance.GetComponent<MapSprite>());
				instance.GetComponent<MapSprite>().Bounce(offset);
			}
		}

		// 1 keeps the sprite sepia; it drops to 0 for unlocked venues.
		float sepiaProgress = 1.0F;
		Debug.Log("UNLOCKED: "+PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"));
		if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") > data.venueValue)  {
			sepiaProgress = 0;
			label.GetComponent<Animator>().SetBool("ShowProgress", true);
			if (PlayerData.Instance.LevelForKey(venueBoostsKey) == 0) {
				label.GetComponent<Animator>().SetBool("ShowBoost", true);
			} else {
				label.GetComponent<Animator>().SetBool("ShowBoosted", true);
                label.GetComponent<Animator>().SetBool("ShowName", false);
			}
		}

		spriter.material.SetFloat("_Progress", sepiaProgress);
	}

	/// <summary>
	/// Only the current venue spawns coins. The item count is the coin gain since the stored
	/// previous-day total, divided by 20 and rounded up; for example, 130 minus 50 gives 80 and 4
	/// items, and 90 gives 5.
	/// </summary>
	void AnimateEarnedCoinsEvent(EarnCoinsFromVenueEvent earnEvent) {

		if (PlayerData.Instance.GetCurrentVenue() == data.venueValue) {

			CurrencySpawner spawn = GameObject.FindWithTag("CoinLayer").GetComponent<CurrencySpawner>();
			// Resets the shared static total before new items are spawned.
			CurrencyItem.total = 0;
			float coinsPerItem = 20f;
			float diff = PlayerData.Instance.CurrentCoins - PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS");
			int items = Mathf.CeilToInt(diff/coinsPerItem);
			spawn.SpawnItem(this.gameObject.transform.position, PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS"), items, coinsPerItem, CurrencyType.Coin);
			// Storing the current coins as the new baseline and clearing the flag keeps the same
			// gain from being spawned twice.
			PlayerData.Instance.SetFloatValue("PREVIOUS_DAY_COINS", PlayerData.Instance.CurrentCoins);
			PlayerData.Instance.SetKeyValue("ANIMATE_PREVIOUS_DAY_COINS", 0);
			PlayerManager.Instance.Save();
		}
	}

	public void DidPressVenue() {
		// Pressing needs all of these: no tutorial lock, enough days played, loaded data, and the
		// venue frame not already on top.
		if (tutorialLock == false
				&& canPress
				&& data != null
				&& PPFrameManager.Instance.CurrentFrame.Identifier != "VENUEFRAME") {

			bouncer.Bounce();
			audioSource.clip = didPressClip;
            AudioManager.PlaySFX(audioSource);

			// Hides the top two frames and blurs the background before the venue frame is shown.
			Frame current = PPFrameManager.Instance.CurrentFrame;
			Frame next = PPFrameManager.Instance.FrameFromTop(1);
			current.Hide(true);
			next.Hide(true);
            BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);
			PPFrameManager.Instance.ShowVenue(data.venueValue);

			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_MAP_VENUE"));
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		DidPressVenue();
	}

	public void OnEnable() {
		// Each subscription here is removed in OnDisable.
		EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.AddListener<LoadingFinishEnd>(DidFinishLoading);
		EventManager.Instance.AddListener<VenuePurchaseEvent>(DidPurchaseEvent);
		EventManager.Instance.AddListener<EarnCoinsFromVenueEvent>(AnimateEarnedCoinsEvent);
		EventManager.Instance.AddListener<VenueBoostedEvent>(DidBoostVenue);
	}

	public void OnDisable() {

		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
			EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidFinishLoading);
			EventManager.Instance.RemoveListener<VenuePurchaseEvent>(DidPurchaseEvent);
			EventManager.Instance.RemoveListener<EarnCoinsFromVenueEvent>(AnimateEarnedCoinsEvent);
			EventManager.Instance.RemoveListener<VenueBoostedEvent>(DidBoostVenue);
		}
	}

	public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {

		// Pairs are applied in order, so the last pair that matches "ALL" or this venue's lock key
		// decides tutorialLock. A value that does not parse counts as false and so locks the
		// venue.
		if (tutorialEvent.eventKey == "ActivateInteractables") {
			foreach(ActionKeyPair pair in tutorialEvent.table){

				bool status;
				bool.TryParse(pair.value, out status);

                if (pair.key == "ALL")  {
					tutorialLock = !status;
				} else if (pair.key == data.venueLockKey) {
					this.tutorialLock = !status;
				}
			}
		}
	}
}
