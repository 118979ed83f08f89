/*
 * Drives the statistics screen: a venue dropdown, a daily graph with coins, goods and customers
 * toggles, and a scrolling list of totals. currentVenueSelection is -1 for all venues or n for
 * venue n, and it prefixes every PlayerData key with VENUEn_ or with nothing. FinishedShowing
 * rebuilds the dropdown and leads into VenueSelectionChanged, which resets the graph to coins and
 * rebuilds the list. The scroller reads that list through the delegate methods at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TalnoRa;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class StatsPanel : IndicatorLoad, IEnhancedScrollerDelegate {

    [SerializeField] private Dropdown dropdown;
    [SerializeField] private VenueList venueTemplates;
    [SerializeField] private GraphMaker graphMaker;
    public int maxDaysOnGraph;

    public Text dailyStatTitle;
    public AssetLocation graphButtonActive;
    public AssetLocation graphButtonInactive;

    public Image coinsButton;
    public Image goodsButton;
    public Image customersButton;

    [SerializeField] private GameObject statsItemPrefab;
    [SerializeField] private StatsList statsList;

    /// <summary>
    /// Category currently drawn. The toggle handlers skip redrawing when it is selected again, and
    /// clearing it forces a redraw.
    /// </summary>
    private string shownGraph;
    /// <summary>
    /// -1 means all venues, otherwise a venue index. The dropdown shows it one position higher,
    /// because entry 0 is the all-venues option.
    /// </summary>
    private int currentVenueSelection;
    private List<StatsItem> statsItemList;
    private SmallList<StatsData> statsDataList;
    public EnhancedScroller scroller;

	// Use this for initialization
	void Start () {
        scroller.Delegate = this;
        statsDataList = new SmallList<StatsData>();
        StartIndicator();
	}
	
    public void FinishedShowing() {
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        options.Add(new Dropdown.OptionData("All Statistics"));
        // One option per unlocked venue: with VENUES_UNLOCKED at 2, the dropdown holds All
        // Statistics plus venues 0 and 1.
        for (int i = 0; i < PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"); i++) {
            options.Add(new Dropdown.OptionData (venueTemplates.GetVenueForIndex(i).name));
        }
        dropdown.options = options;
        // An unchanged value fires no change event, so the selection is shown here instead.
        int shownValue = dropdown.value;
        // After SetVenueOnDropdown(1), entry 2 is selected, which fires the change handler if the
        // old value differed.
        dropdown.value = currentVenueSelection + 1;
        if (dropdown.value == shownValue) {
            VenueSelectionChanged(shownValue);
        }
    }

    public void VenueSelectionChanged(int index) {
        // Entry 0 becomes -1 (all venues), and entry 2 becomes venue 1.
        currentVenueSelection = index-1;
        // Cleared so that ShowGraphCoins below redraws even if coins was already shown for the
        // previous venue.
        shownGraph = string.Empty;
        ShowGraphCoins(true);
        coinsButton.GetComponent<Toggle>().isOn = true;
        ShowStats();
    }

    private void ShowGraph(string category) {
        string graphKey = string.Empty;
        if (category == "coins") {
            graphKey = "STATS_DAILY_COINS";
        } else if (category == "goods") {
            graphKey = "STATS_DAILY_GOODS";
        } else if (category == "customers") {
            graphKey = "STATS_DAILY_CUSTOMERS";
        }

        // Venue keys carry a prefix, e.g. venue 1 coins reads VENUE1_STATS_DAILY_COINS; all venues
        // reads the bare key.
        if (currentVenueSelection > -1) {
            string venueKey = "VENUE" + currentVenueSelection + "_";
            graphKey = venueKey + graphKey;
        }

        string keyValue = PlayerData.Instance.GetStringValueForKey(graphKey);
        // An unknown category or no stored history clears the graph instead of drawing it.
        if (graphKey == string.Empty || keyValue == string.Empty) {
            graphMaker.CleanGraph();
            return;
        }

        UpgradeString dailyStats = new UpgradeString (keyValue);

        // Only the newest maxDaysOnGraph entries are drawn. With 12 stored entries and a limit of
        // 7, indexes 5 to 11 are shown, and the graph is labelled from day 6.
        int countToDisplay = Mathf.Min(dailyStats.Count, maxDaysOnGraph);
        int firstDay = dailyStats.Count - countToDisplay;

        int[] valueList = new int[countToDisplay];
        for (int i = 0; i < countToDisplay; i++) {
            valueList [i] = (int)dailyStats.GetFloatForLevel (i + firstDay);
        }

        graphMaker.SetData(valueList, firstDay + 1);
    }

    public void ShowGraphCoins(bool selected) {
        if (selected) {
            if (shownGraph != "coins") {
                ShowGraph("coins");
                dailyStatTitle.text = "Daily Coins Earned";

                // Selecting the category already shown changes nothing; deselecting always swaps
                // back to the inactive sprite.
                coinsButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
                shownGraph = "coins";
            }
        } else {
            coinsButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
        }

    }

    public void ShowGraphGoods(bool selected) {
        if (selected) {
            if (shownGraph != "goods") {
                ShowGraph("goods");
                dailyStatTitle.text = "Daily Goods Sold";
                goodsButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
                shownGraph = "goods";
            }
        } else {
            goodsButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
        }

    }

    public void ShowGraphCustomers(bool selected) {
        if (selected) {
            if (shownGraph != "customers") {
                ShowGraph("customers");
                dailyStatTitle.text = "Daily Customers Served";
                customersButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonActive.assetName, typeof(Sprite));
                shownGraph = "customers";
            }
        } else {
            customersButton.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(graphButtonInactive.assetName, typeof(Sprite));
        }
    }

    public void ShowStats() {
        StatsCategory[] stats = statsList.GetCategoryList();
        string venueString = string.Empty;
        if (currentVenueSelection > -1) {
            venueString = "VENUE" + currentVenueSelection + "_";
        }

        statsDataList = new SmallList<StatsData>();
        foreach (StatsCategory category in stats) {
            string value = string.Empty;
            if (category.valueType == "string") {
                value = PlayerData.Instance.GetStringValueForKey(venueString + category.key);
            } else if (category.valueType == "float") {
                value = PlayerData.Instance.FloatForKey (venueString + category.key) + string.Empty;
            } else if (category.valueType == "time") {
                System.TimeSpan time = System.TimeSpan.FromSeconds (PlayerData.Instance.FloatForKey (venueString + category.key));
                // The time format widens with the value: 90 seconds gives 01:30, 3725 seconds
                // gives 01:02:05, and a day or more adds a leading day field.
                if (time.Days > 0) {
                    value = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", time.Days, time.Hours, time.Minutes, time.Seconds);
                } else if (time.Hours > 0) {
                    value = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
                } else {
                    value = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
                }

            } else {
                value = PlayerData.Instance.LevelForKey(venueString + category.key) + string.Empty;
            }
            // Empty, zero and zero-time values are left out, so a float of 0.5 or a time of
            // 00:00:01 still appears.
            if (value != string.Empty && value != "0" && value != "00:00") {
                statsDataList.Add (new StatsData(category.label, value));
            }
        }
        // Reloading makes the scroller call back into the delegate methods below for the new count
        // and rows.
        scroller.ReloadData ();
        StopIndicator();
    }

    public void SetVenueOnDropdown(int index) {
        // Only stores the index; FinishedShowing moves the dropdown to it on the next show.
        currentVenueSelection = index;
    }

    // EnhancedScroller Handler
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return statsDataList.Count;
    }

    // EnhancedScroller Handler
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return ((RectTransform)statsItemPrefab.transform).rect.height;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        StatsItem cellView = scroller.GetCellView(statsItemPrefab.GetComponent<EnhancedScrollerCellView>()) as StatsItem;
        cellView.SetStatsData (statsDataList[dataIndex].category, statsDataList[dataIndex].score);
        return cellView;
    }

}
