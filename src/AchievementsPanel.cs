/*
 * Feeds the achievements scroller as its delegate. A loading indicator shows from Start until
 * FinishedShowing builds the list of visible entries. The panel then supplies the row count, a
 * fixed row height and filled rows.
 */
using TalnoRa;
using TalnoRa.UI;
using EnhancedUI;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

/// <summary>
/// amountRequired is compared with LevelForKey(conditionKey); reward is the amount credited in the
/// currency given by rewardType.
/// </summary>
[System.Serializable]
public class AchievementsData {
	public string key;
	public string name;
	public string description;
    public string storeId;
    public string googlePlayId;
	public Lanretor.AssetLocation.AssetLocation icon;
	public int reward;
    public AchievementRewardType rewardType;
	public string conditionKey;
	public float amountRequired;
	public bool hidden;
}

public class AchievementsPanel : IndicatorLoad, IEnhancedScrollerDelegate {
	[SerializeField]
	private GameObject achievementsItemPrefab;
	[SerializeField]
	private AchievementsList achievementsList;
	[SerializeField]
	private ScrollRect scrollRect;
    [SerializeField]
    private Button gameCenterButton;
    [SerializeField]
    private Button googlePlayButton;

	private SmallList<AchievementsData> achievementsDataList;
	public EnhancedScroller scroller;

	private void Start() {
		scroller.Delegate = this;
		// An empty list until FinishedShowing runs keeps GetNumberOfCells at zero.
		achievementsDataList = new SmallList<AchievementsData>();

		StartIndicator();

        gameCenterButton.gameObject.SetActive(false);
        googlePlayButton.gameObject.SetActive(true);
	}

	public void FinishedShowing() {
		AchievementsData[] allData = achievementsList.GetAchievementsList();
		achievementsDataList = new SmallList<AchievementsData>();
		// The first pass puts claimable entries at the top: condition met and key level 0.
		foreach (AchievementsData data in allData) {
			if (PlayerData.Instance.LevelForKey(data.conditionKey) >= data.amountRequired && PlayerData.Instance.LevelForKey(data.key) == 0 && !data.hidden) {
				achievementsDataList.Add(data);
			}
		}
		// The second pass appends entries still in progress or already claimed; hidden entries are
		// left out in both passes.
		foreach (AchievementsData data in allData) {
			if (PlayerData.Instance.LevelForKey(data.conditionKey) < data.amountRequired || PlayerData.Instance.LevelForKey(data.key) == 1) {
				if (!data.hidden) {
					achievementsDataList.Add(data);
				}
			}
		}

		// The list is rebuilt on every call, so a second show lists each entry once.
		scroller.ReloadData();

		StopIndicator();
	}

	private void DidAchieve(string achievementKey) {
	}

	public int GetNumberOfCells(EnhancedScroller scroller) {
		return achievementsDataList.Count;
	}

	/// <summary>
	/// Every row uses the prefab's height, whatever the data index.
	/// </summary>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
		return ((RectTransform)achievementsItemPrefab.transform).rect.height;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
		// Takes a recycled or new cell from the scroller, then binds the entry and the achieve
		// callback.
		AchievementsItem item = scroller.GetCellView(achievementsItemPrefab.GetComponent<EnhancedScrollerCellView>()) as AchievementsItem;
		item.SetAchievementsData(achievementsDataList[dataIndex]);
		item.didAchieveCallback = DidAchieve;
		return item;
	}
}
