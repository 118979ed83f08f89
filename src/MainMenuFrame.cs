/*
 * Runs the main menu frame and a set of controls that edit the stored venue and day counters. Play
 * turns off input, hides the frame and starts the logo outro, and the scene change happens later
 * in DidHide, once the hide has finished. Every counter edit writes to PlayerData and then
 * rebuilds the two labels from it, so the labels never hold values of their own.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;
using TalnoRa;
using TalnoRa.UI;
using Inutil.Mobile;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

public class MainMenuFrame : ScalingFrame {

    /// <summary>
    /// Set by DidPressPlay; DidHide navigates only when it is true, so any other hide leaves the
    /// scene as it is.
    /// </summary>
    private bool shouldNavigate;
    private Coroutine routine;
    public GameObject aboutFrame;
    public UnlockList list;
    public Text textUI;
    public Text textUI2;

    /// <summary>
    /// The labels are rebuilt on every show so they match PlayerData when the menu returns.
    /// </summary>
    protected override void DidShow()
    {
        base.DidShow();

        UpdateDayString();
        UpdateVenueString();
    }
	
	public void DidPressPlay() {
        if (routine == null) {
            menuGroup.interactable = false;
            PPFrameManager.Instance.HideCurrent(true);
            shouldNavigate = true;
            GameObject mainMenuObjects = GameObject.FindWithTag("MainMenuObjects");
            if (mainMenuObjects != null) {
                MainMenuObjects objectsScript = mainMenuObjects.GetComponent<MainMenuObjects>();
                objectsScript.logoSpine.state.SetAnimation(0, "outtro", false);
            }
        }
	}

    protected override void DidHide()
    {
        base.DidHide();

        if (shouldNavigate) {
            // A fresh start, venue 0 with zero finished days, goes to the comic scene. Anything
            // else, such as venue 0 with 3 days or venue 1 with 0 days, goes to the map.
            if (PlayerData.Instance.GetCurrentVenue() == 0 && PlayerData.Instance.GetDaysForCurrentVenue() == 0) {
                PPFrameManager.Instance.NavigateToScene("Comics");
            } else {
                PPFrameManager.Instance.NavigateToScene("MapScene");
            }
        }
    }

    public void DidPressOptions() {
        PPFrameManager.Instance.ShowOptions();
    }

    public void DidPressAbout() {
        GameObject aboutFrameObject = GameObject.Instantiate(aboutFrame);
        Frame frame = aboutFrameObject.GetComponent<Frame>();
        PPFrameManager.Instance.Show(frame, true);
    }

    public void DidPressMoreGames() {
    }

    public void TriggerBack() {
        PPFrameManager.Instance.ShowExit();
    }

    public void DidPressDayPlus() {
        int venue = PlayerData.Instance.GetCurrentVenue();
        // Day counts are stored per venue under built keys, e.g. venue 1 uses VENUE1_DAYS, the
        // same key VenueItem reads.
        string key = "VENUE" + venue + "_DAYS";
        int currentLevel = PlayerData.Instance.LevelForKey(key);
        currentLevel = currentLevel + 1;
        PlayerData.Instance.SetKeyValue(key, currentLevel);
        UpdateDayString();
        list.CheckUnlocks();
    }

    private void UpdateDayString() {
        string displayString = "Finished Days: " + PlayerData.Instance.GetDaysForCurrentVenue();
        textUI.text = displayString;
    }

    public void DidPressDayMinus() {
        int venue = PlayerData.Instance.GetCurrentVenue();
        string key = "VENUE" + venue + "_DAYS";
        int currentLevel = PlayerData.Instance.LevelForKey(key);
        // The count stops at zero: 3 becomes 2, but 0 stays 0.
        currentLevel = Mathf.Max(0, currentLevel - 1);
        PlayerData.Instance.SetKeyValue(key, currentLevel);
        UpdateDayString();
    }

    /// <summary>
    /// Raises a stored value to at least minimum and never lowers it.
    /// </summary>
    private void UseMax(string key, int minimum) {
        int currentLevel = PlayerData.Instance.LevelForKey(key);
        // e.g. with minimum 1, a stored 0 becomes 1 and a stored 4 stays 4.
        currentLevel = Mathf.Max(minimum, currentLevel);
        PlayerData.Instance.SetKeyValue(key, currentLevel);
    }

    public void DidPressVenuePlus() {
        int venue = PlayerData.Instance.GetCurrentVenue();
        // These controls reach only venues 0 and 1: from 0 the result is 1, and from 1 it stays 1.
        venue = Mathf.Clamp(venue + 1, 0, 1);
        PlayerData.Instance.SetKeyValue ("VENUE_ACTIVE", venue);

        // Entering venue 1 fills in the state of having cleared venue 0. Venue 0's day count is
        // raised to at least the unlock threshold, and venue 1's four upgrade levels are raised to
        // at least 1.
        if (venue > 0) {
            string key = "VENUE" + (venue-1) + "_DAYS";
            int currentLevel = PlayerData.Instance.LevelForKey(key);
            currentLevel = Mathf.Max(currentLevel, Balance.daysToUnlockNextVenue);

            UseMax("DURATION_VENUE" + venue, 1);
            UseMax("PATIENCE_VENUE" + venue, 1);
            UseMax("TIP_VENUE" + venue, 1);
            UseMax("ARRIVAL_VENUE" + venue, 1);

            PlayerData.Instance.SetKeyValue(key, currentLevel);
        }

        int venuesUnlocked = PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
        // VENUES_UNLOCKED is a count, so being on venue 1 needs a value of 2; this code only ever
        // raises it.
        if (venuesUnlocked < venue+1) {
            PlayerData.Instance.SetKeyValue("VENUES_UNLOCKED", venue+1);
        }
        UpdateVenueString();
        UpdateDayString();
        list.CheckUnlocks();
    }

    private void UpdateVenueString() {
        int venue = PlayerData.Instance.GetCurrentVenue();
        string titleString = venue == 0 ? "Starluck" : (venue == 1 ? "Ironboar" : "Others");
        textUI2.text = "Current Venue: " + titleString;
    }

    public void DidPressVenueMinus() {
        int venue = PlayerData.Instance.GetCurrentVenue();
        // Going down changes only the active venue; the unlocked count and the day counts are
        // kept.
        venue = Mathf.Clamp(venue - 1, 0, 1);
        PlayerData.Instance.SetKeyValue ("VENUE_ACTIVE", venue);
        UpdateVenueString();
        UpdateDayString();
        list.CheckUnlocks();
    }

    public void Save() {
        PlayerManager.Instance.Save();
    }

    public void Load() {
        PlayerManager.Instance.LoadPlayerData();
    }

    public void ClearSave() {
        PlayerManager.Instance.ClearSaveData();
        UpdateDayString();
        UpdateVenueString();
    }

}
