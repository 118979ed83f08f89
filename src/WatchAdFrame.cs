/*
 * A dialog that boosts one venue, either through a rewarded ad or by spending rubies or sapphires.
 * SetVenueToBoost must run first to fill the venue index, name and cost. Both paths end in
 * WatchAdSuccess, which sets the venue's boosts-left key to 3 and saves, or in WatchAdFail, which
 * shows a message in the notification modal. DidPressBack raises the boosted event only after a
 * success, then changes frames.
 */
using UnityEngine;
using UnityEngine.UI;

using TalnoRa.UI;
using Lanretor.AssetLoader;

public class WatchAdFrame : ScalingFrame
{
    public GameObject mainModal;
    public GameObject useGemsModal;
    public GameObject notifModal;

    public Text venueNameLabel;
    public Text useGemsText;
    public Text notifText;

    public Text gemCost;
    public Image gemImage;

    public VenueList venueList;

    /// <summary>
    /// Stays true after a granted boost, so DidPressBack knows to announce it.
    /// </summary>
    private bool boostSuccess;
    private int venueToBoost;

    private string venueName;
    private BoostCost boostCost;

    // Use this for initialization
    void Start()
    {
        mainModal.SetActive(true);
        useGemsModal.SetActive(false);
        notifModal.SetActive(false);
    }

    /// <summary>
    /// Any boost type other than Ruby is shown as Sapphires with the sapphire sprite.
    /// </summary>
    public void SetVenueToBoost(int venue)
    {
        venueToBoost = venue;
        venueName = venueList.GetVenueForIndex(venueToBoost).name;
        boostCost = venueList.GetVenueForIndex(venueToBoost).boostCost;

        venueNameLabel.text = venueName;

        gemCost.text = "Use " + boostCost.cost.ToString();

        if (boostCost.type == GemType.Ruby)
        {
            useGemsText.text = "Use " + boostCost.cost + " Rubies to boost " + venueName + "?";
            gemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby", typeof(Sprite));
        }
        else
        {
            useGemsText.text = "Use " + boostCost.cost + " Sapphires to boost " + venueName + "?";
            gemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire", typeof(Sprite));
        }
    }

    public void DidPressWatchAd()
    {
        // Without an available ad, the failure message appears immediately and nothing is
        // requested.
        if (AdManager.HasIncentivizedAds())
        {
            // WatchAdSuccess grants the boost only when the ad callback reports success.
            AdManager.RequestIncentivized(WatchAdSuccess);
        }
        else
        {
            WatchAdFail("Sorry, no available videos as of the moment. Please try again later.");
        }
    }

    public void DidPressUseGems()
    {
        mainModal.SetActive(false);
        useGemsModal.SetActive(true);
    }

    public void TryUseGems()
    {
        useGemsModal.SetActive(false);
        
        // Type and balance are checked together. A Ruby cost of 5 with 3 rubies falls through to
        // "Not enough gems" and spends nothing. On success the gems are spent and currency
        // refreshed before the boost is granted.
        if (boostCost.type == GemType.Ruby && boostCost.cost <= PlayerData.Instance.CurrentRubies)
        {
            PlayerData.Instance.SpendRubyGems(boostCost.cost);
            EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());

            WatchAdSuccess(true);
        }
        else if (boostCost.type == GemType.Sapphire && boostCost.cost <= PlayerData.Instance.CurrentSapphires)
        {
            PlayerData.Instance.SpendSapphireGems(boostCost.cost);
            EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());

            WatchAdSuccess(true);
        }
        else
        {
            WatchAdFail("Not enough gems");
        }
    }

    /// <summary>
    /// A false result from the ad callback shows the failure message and grants nothing.
    /// </summary>
    public void WatchAdSuccess(bool success)
    {
        if (!success)
        {
            WatchAdFail("The video was not watched to the end, so " + venueName + " was not boosted.");
            return;
        }

        mainModal.SetActive(false);
        notifModal.SetActive(true);
        notifText.text = "You have successfully boosted " + venueName + " for 3 days";

        boostSuccess = true;

        // Sets the count rather than adding to it, so a second boost still leaves 3.
        PlayerData.Instance.SetKeyValue("VENUE" + venueToBoost + "_BOOSTS_LEFT", 3);

        PlayerManager.Instance.Save();
    }

    /// <summary>
    /// Hides the main modal; the gems modal is already hidden by the caller in the gem path.
    /// </summary>
    public void WatchAdFail(string message)
    {
        mainModal.SetActive(false);
        notifModal.SetActive(true);
        notifText.text = message;
    }

    /// <summary>
    /// After hiding this frame, shows the frame that FrameFromTop(1) returns.
    /// </summary>
    public void DidPressBack()
    {
        if (boostSuccess)
        {
            EventManager.Instance.TriggerEvent(new MapVenue.VenueBoostedEvent());
        }

        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
    }
}
