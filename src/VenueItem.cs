/*
 * Shows one venue card: either an unlocked venue with goals, progress and totals, or a locked
 * venue with its price and unlock conditions. Visibility, unlock state, the day requirement and
 * whether it can be bought all come from venueSource. The buy and stats buttons pass the venue
 * index back to venueSource. SetVenueData stores the data, starts the thumbnail load and draws the
 * card through Refresh, which can run again to redraw from current PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using TalnoRa;
using TalnoRa.UI;
using TalnoRa.Constants;

public class VenueItem : MonoBehaviour {

    [SerializeField] private Image venueImage;
    [SerializeField] private GameObject infoPanel;
    [SerializeField] private GameObject unlockPanel;

    [SerializeField] private Text priceText;
    [SerializeField] private Button unlockButton;
    [SerializeField] private Button statsButton;

    [SerializeField] private Image progressImage;
    [SerializeField] private Text customersStat;
    [SerializeField] private Text earningsStat;
    [SerializeField] private Text daysStat;
    [SerializeField] private Text dayConditionText;
    [SerializeField] private List<GoalItem> goalItems;

    private VenueData venueData;
    public IVenueItemSource venueSource;

    private AssetLocation thumbnailLocation;

    private void DidLoadBundle(string bundlename) {
        venueImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailLocation.assetName, typeof(Sprite));
    }

    public void SetVenueData(VenueData data) {
        venueData = data;
        thumbnailLocation = data.thumbnail;
        // The image is set only in the bundle callback, after thumbnailLocation is stored.
        AssetLoader.Instance.LoadAssetBundle(data.thumbnail.assetBundleName, DidLoadBundle);
        Refresh();
    }

    public void Refresh() {
        // A hidden card still has its panels updated below, so it is current when shown again.
        if (venueSource.IsVenueShown(venueData.index)) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
            
        if (venueSource.IsVenueUnlocked(venueData.index)) {
            infoPanel.SetActive(true);
            unlockPanel.SetActive(false);
            StatsTracker.TrackUpgradeVenueGoals(venueData.venueGoals, venueData.index);
            statsButton.interactable = true;
            float totalProgress = 0f;
            for (int i = 0; i < venueData.venueGoals.Length; i++) {
                VenueGoal goal = venueData.venueGoals[i];
                // A goal's fill is its level over the amount required, e.g. 15 of 20 gives 0.75.
                // With two goals at 0.5 and 1.4, the overall bar reaches 0.25 + 0.5 = 0.75.
                float goalProgress = (float)PlayerData.Instance.LevelForKey(goal.conditionKey) / goal.amountRequired;
                // goalItems is indexed by goal position, so it needs at least as many entries as
                // the venue has goals.
                goalItems[i].goalText.text = goal.description;
                goalItems[i].goalProgressFill.fillAmount = goalProgress;
                // Each goal adds an equal share of the overall bar, capped at its full share.
                totalProgress += Mathf.Min(goalProgress, 1f) / venueData.venueGoals.Length;
            }

            // Totals use the same per-venue key pattern as the day counters, e.g.
            // VENUE0_CUSTOMERS.
            customersStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_CUSTOMERS") + string.Empty;
            earningsStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_EARNINGS") + string.Empty;
            daysStat.text = PlayerData.Instance.LevelForKey("VENUE" + venueData.index + "_DAYS") + string.Empty;
            progressImage.fillAmount = totalProgress;
        } else {
            infoPanel.SetActive(false);
            unlockPanel.SetActive(true);
            priceText.text = Constants.FormattedCoins(venueData.cost);

            // The day condition text is shown only while the requirement is unmet.
            bool dayMatch = venueSource.IsDayRequirementMet(venueData.index);
            dayConditionText.enabled = !dayMatch;
            if (!dayMatch) {
                dayConditionText.text = "Complete 30 days in " + venueSource.LastVenueName(venueData.index);
            }

            statsButton.interactable = false;
            progressImage.fillAmount = 0f;
            // The unlock button follows CanBuyVenue, and DidPressBuyButton checks it again before
            // buying, so a stale enabled button still cannot buy.
            if (venueSource.CanBuyVenue(venueData.index)) {
                unlockButton.interactable = true;
            } else {
                unlockButton.interactable = false;
            }
        }
    }

    public void DidPressBuyButton() {
        if (venueSource.CanBuyVenue(venueData.index)) {
            venueSource.BuyVenue(venueData.index);
        }
    }

    public void DidPressStatsButton() {
        venueSource.ShowStats(venueData.index);
    }


}
