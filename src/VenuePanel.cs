/*
 * Shows one venue from venueTemplates: its name, a thumbnail loaded asynchronously from a bundle,
 * and one of three states. The states are coming soon (beyond Balance.availableVenues), unlocked
 * (goal progress, stats, play enabled) or locked (price and day requirement). Buying spends coins,
 * raises VENUES_UNLOCKED, redraws, seeds the venue's upgrade keys, saves and fires refresh events;
 * without enough coins it opens a purchase modal instead. SetVenueShown must run before the buy
 * and switch methods, because they read venueData.
 */
using UnityEngine;
using UnityEngine.UI;

using MiniJSON;
using TalnoRa.Constants;
using System.Collections.Generic;

using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

/// <summary>
/// One goal row; goalItems is indexed in parallel with venueData.venueGoals, so it needs at least
/// as many entries.
/// </summary>
[System.Serializable]
public class GoalItem
{
    public Text goalText;
    public Image goalProgressFill;
}

public class VenuePanel : MonoBehaviour
{
    [SerializeField]
    private VenueFrame venueFrame;
    [SerializeField]
    private VenueList venueTemplates;
    [SerializeField]
    private UnlockList unlockList;
    [SerializeField]
    private Button playButton;

    // panel values
    [SerializeField]
    private Image venueImage;
    [SerializeField]
    private Text venueName;

    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject comingSoonPanel;

    // info panel
    [SerializeField]
    private GameObject infoPanel;
    [SerializeField]
    private GameObject unlockPanel;

    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button unlockButton;

    [SerializeField]
    private Image progressImage;
    [SerializeField]
    private Button upgradeButton;

    [SerializeField]
    private Text customersStat;
    [SerializeField]
    private Text earningsStat;
    [SerializeField]
    private Text daysStat;
    [SerializeField]
    private Text dayConditionText;

    [SerializeField]
    private VenueFrame frame;

    [SerializeField]
    private List<GoalItem> goalItems;

    [SerializeField]
    private GameObject purchaseModalPrefab;

    /// <summary>
    /// Set only by SetVenueShown; SwitchVenue, DidPressBuyButton, CanBuyVenue and BuyVenue all read
    /// it.
    /// </summary>
    private VenueData venueData;
    /// <summary>
    /// Kept so the bundle-loaded callback knows which sprite to fetch.
    /// </summary>
    private AssetLocation thumbnailLocation;

    // Use this for initialization
    void Start()
    {

    }

    void DidLoadBundle(string bundlename)
    {
        // Runs only after the bundle requested in SetVenueShown has loaded, so the sprite lookup
        // uses the thumbnail stored in thumbnailLocation at that time.
        venueImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailLocation.assetName, typeof(Sprite));
    }

    /// <summary>
    /// venueIndex indexes the template list, while venueData.index builds the player-data keys.
    /// </summary>
    public void SetVenueShown(int venueIndex)
    {
        venueData = venueTemplates.GetVenueList()[venueIndex];

        thumbnailLocation = venueData.thumbnail;

        AssetLoader.Instance.LoadAssetBundle(venueData.thumbnail.assetBundleName, DidLoadBundle);

        venueName.text = venueData.name;

        // Availability is checked before unlock state, so an unavailable venue shows coming soon
        // even if it is counted as unlocked.
        if (!IsVenueAvailable(venueData.index))
        {
            comingSoonPanel.SetActive(true);
            mainPanel.SetActive(false);
            playButton.gameObject.SetActive(false);
        }
        else if (IsVenueUnlocked(venueData.index))
        {
            comingSoonPanel.SetActive(false);
            infoPanel.SetActive(true);
            unlockPanel.SetActive(false);

            // Goals are tracked before the fills below read their levels.
            StatsTracker.TrackUpgradeVenueGoals(venueData.venueGoals, venueData.index);


            progressImage.fillAmount = 0;

            // Each goal's ratio is capped at 1 and adds ratio divided by the goal count, so with
            // two goals, one complete and one not started, progressImage shows 0.5.
            for (int i = 0; i < venueData.venueGoals.Length; i++)
            {
                VenueGoal goal = venueData.venueGoals[i];

                float goalAmount = (PlayerData.Instance.LevelForKey(goal.conditionKey)) / goal.amountRequired;

                goalAmount = Mathf.Min(goalAmount, 1.0f);

                goalItems[i].goalText.text = goal.description;
                goalItems[i].goalProgressFill.fillAmount = goalAmount;

                progressImage.fillAmount += goalAmount / venueData.venueGoals.Length;
            }

            // Stats come from per-venue keys of the form VENUE{index}_CUSTOMERS, _EARNINGS and
            // _DAYS.
            customersStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_CUSTOMERS") + string.Empty;
            earningsStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_EARNINGS") + string.Empty;
            daysStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_DAYS") + string.Empty;

            playButton.interactable = true;
        }
        else
        {
            comingSoonPanel.SetActive(false);
            infoPanel.SetActive(false);
            unlockPanel.SetActive(true);

            priceText.text = Constants.FormattedCoins(venueData.cost);

            // The requirement reads the previous venue's day count; LastVenueName gives that
            // venue's name for the message.
            bool conditionMet = IsDayRequirementMet(venueData.index);

            dayConditionText.enabled = !conditionMet;

            if (!conditionMet)
            {
                dayConditionText.text = "Complete 30 days in " + LastVenueName(venueData.index);
            }

            upgradeButton.interactable = false;
            progressImage.fillAmount = 0;
            playButton.interactable = false;
        }
    }

    /// <summary>
    /// Records the shown venue as active before the frame handles play.
    /// </summary>
    public void SwitchVenue()
    {
        PlayerData.Instance.ChangeLevel("VENUE_ACTIVE", venueData.index);

        venueFrame.DidPressPlay();
    }

    public void DidPressBuyButton()
    {
        // Order matters: BuyVenue changes player data, Save persists it, the events let listeners
        // redraw, and then the frame goes back.
        if (CanBuyVenue(venueData.index))
        {
            BuyVenue(venueData.index);
            PlayerManager.Instance.Save();
            EventManager.Instance.TriggerEvent(new MapVenue.VenuePurchaseEvent());
            EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());

            frame.DidPressBack();
        }
        else
        {
            // Parents the modal under venueFrame, and the zero offsets make it match the parent's
            // rect for its anchors. The modal is opened on coins.
            GameObject shopModal = Instantiate(purchaseModalPrefab);
            shopModal.transform.SetParent(venueFrame.gameObject.transform);
            shopModal.transform.localScale = Vector3.one;

            RectTransform rect = shopModal.transform as RectTransform;

            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;

            ShopPurchaseModal modal = shopModal.GetComponent<ShopPurchaseModal>();

            modal.SetFrame(venueFrame);
            modal.SetData("coins");
        }
    }

    public VenueData GetShownVenue()
    {
        return venueData;
    }

    /// <summary>
    /// Returns the name of the venue before index, or null for the first venue.
    /// </summary>
    public string LastVenueName(int index)
    {

        if (index > 0)
        {
            return venueTemplates.GetVenueList()[index - 1].name;
        }

        return null;
    }

    /// <summary>
    /// VENUES_UNLOCKED is a count: with a value of 2, venues 0 and 1 are unlocked.
    /// </summary>
    public bool IsVenueUnlocked(int index)
    {
        return index < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
    }

    public bool IsVenueAvailable(int index)
    {
        return index < Balance.availableVenues;
    }

    /// <summary>
    /// For index 0 the key becomes VENUE-1_DAYS.
    /// </summary>
    public bool IsDayRequirementMet(int index)
    {
        return PlayerData.Instance.LevelForKey("VENUE" + (index - 1) + "_DAYS") >= Balance.daysToUnlockNextVenue;
    }

    public bool CanBuyVenue(int index)
    {
        // Uses the shown venue's cost regardless of index. The day check uses a fixed 30, matching
        // the message text, while IsDayRequirementMet reads Balance.daysToUnlockNextVenue.
        return PlayerData.Instance.CurrentCoins >= venueData.cost && !(PlayerData.Instance.LevelForKey("VENUE" + (index - 1) + "_DAYS") < 30);
    }

    /// <summary>
    /// Because VENUES_UNLOCKED is incremented first, the SetVenueShown call redraws through the
    /// unlocked branch. The four upgrade keys for the venue are then seeded at 1.
    /// </summary>
    public void BuyVenue(int index)
    {
        PlayerData.Instance.SpendCoins(venueData.cost);

        PlayerData.Instance.IncrementKey("VENUES_UNLOCKED");

        SetVenueShown(venueData.index);
        playButton.interactable = true;

        PlayerData.Instance.SetKeyValue("DURATION_VENUE" + index, 1);
        PlayerData.Instance.SetKeyValue("PATIENCE_VENUE" + index, 1);
        PlayerData.Instance.SetKeyValue("TIP_VENUE" + index, 1);
        PlayerData.Instance.SetKeyValue("ARRIVAL_VENUE" + index, 1);

        unlockList.CheckUnlocks();
    }

    public void ShowStats(int index)
    {
        venueFrame.DidPressStats(index);
    }

	public void DidPressSignup() {
		Application.OpenURL("http://www.studio.example/");
	}

	public void DidPressRate() {
		Application.OpenURL("market://details?id=com.example.app");

		// Marks the game as rated as soon as the store page is opened.
		PlayerData.Instance.SetKeyValue("GAME_ALREADY_RATED", 1);
	}

	public void DidPressFeedback() {
		string email = "feedback@studio.example";
		string subject = MyEscapeURL("Feedback for TalnoRa");
		string body = MyEscapeURL("");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	/// <summary>
	/// EscapeURL encodes spaces as plus signs; replacing them with %20 lets spaces reach the mail
	/// client as spaces.
	/// </summary>
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
