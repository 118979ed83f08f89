/*
 * Shows and buys shop upgrades, either a whole group of items or a single item. SetPanelData
 * zeroes three price totals and calls UpdateRatingRow once per row. Each row draws its current and
 * next level, adds the next level's coin, ruby and sapphire cost to the totals, and starts a
 * bundle load if its thumbnail is not cached. The totals then drive the price display and the buy
 * button. DidPressBuyButton either buys one level per item inside a purchaseSource transaction or
 * opens a modal for the missing currency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalnoRa;
using TalnoRa.UI;
using Inutil.Mobile;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

public class ShopUpgradePanel : MonoBehaviour {
    [SerializeField] private ShopFrame shopframe;
    [SerializeField] private ShopPanel shopPanel;
    [SerializeField] private Text titleText;
    [SerializeField] private Image thumbnail;
    [SerializeField] private Button buyButton;
    [SerializeField] private Text buyButtonText;
    [SerializeField] private Text detailsText;

    [SerializeField] private GameObject purchaseModalPrefab;

    [SerializeField] private ShopPrice shopPriceRegular;
    [SerializeField] private ShopPrice shopPriceSmall;
    /// <summary>
    /// Chosen in Start by aspect ratio: the small variant on 16:9 screens, the regular one
    /// otherwise. UpdatePrices activates whichever was chosen.
    /// </summary>
    private ShopPrice shopPrice;

    private int currentLevel;
    /// <summary>
    /// Sum of next-level prices over all rows still below max level; all three at zero means
    /// nothing is left to buy.
    /// </summary>
    private float totalCoinPrice;
    private float totalRubyPrice;
    private float totalSapphirePrice;

    [SerializeField] private ShopRatingHandler ratings;
    public ShopUpgradeItemGroup itemGroup;
    public ShopUpgradeItem item;
    public IShopPurchase purchaseSource;
    public ShopThumbnailLoader loader;
    /// <summary>
    /// Count of thumbnail bundle loads still pending; the thumbnails are redrawn once it falls back
    /// to zero.
    /// </summary>
    private int assetsToLoad;
    public GameObject imageObj;

	// Use this for initialization
	void Start () {

        if (PPDevice.RatioForSize(Screen.width, Screen.height) == AspectRatio._16x9)
        {
            shopPriceRegular.gameObject.SetActive(false);
            shopPriceSmall.gameObject.SetActive(false);
            shopPrice = shopPriceSmall;
        } else
        {
            shopPriceRegular.gameObject.SetActive(false);
            shopPriceSmall.gameObject.SetActive(false);
            shopPrice = shopPriceRegular;
        }
	}

    void DidLoadTutorialEvent(TutorialActionEvent actionEvent)
    {
        
    }

    private void OnEnable()
    {
        EventManager.Instance.AddListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    public void ClearSelected() {
        imageObj.SetActive(false);
        itemGroup = null;
        item = null;
        loader.Unload();
    }

    public void SetPanelData(ShopUpgradeItemGroup itemGroup) {
        imageObj.SetActive(true);
        this.itemGroup = itemGroup;
        // Only one of itemGroup and item is set at a time. Refresh and DidPressBuyButton rely on
        // this to tell group mode from single-item mode.
        item = null;
        currentLevel = PlayerData.Instance.LevelForKey(itemGroup.key);

        titleText.text = itemGroup.Title();
        ratings.SetRatingCount(itemGroup.children.Count);
        detailsText.gameObject.SetActive (false);
        totalCoinPrice = 0f;
        totalRubyPrice = 0f;
        totalSapphirePrice = 0f;

        for (int i=0; i<itemGroup.children.Count; i++) {
            ShopUpgradeItem item = itemGroup.children[i];
            // Each child has its own stored level, separate from the group key's level read above.
            int currentLevel = PlayerData.Instance.LevelForKey(item.key);
            UpdateRatingRow(item, currentLevel, i);
        }

        // A missing or empty preview key unloads the previous preview instead of leaving it on
        // screen.
        if (itemGroup.descriptor.previewKey != null && itemGroup.descriptor.previewKey.Length > 0) {
            loader.Load(itemGroup.descriptor.previewKey);
        } else {
            loader.Unload();
        }
        UpdatePrices ();
        UpdateBuyButton ();
    }

    public void SetPanelData(ShopUpgradeItem item) {
        imageObj.SetActive(true);
        this.itemGroup = null;
        this.item = item;
        currentLevel = PlayerData.Instance.LevelForKey(item.key);
        titleText.text = item.title;
        totalCoinPrice = 0f;
        totalRubyPrice = 0f;
        totalSapphirePrice = 0f;

        ratings.SetRatingCount(1);
        detailsText.gameObject.SetActive (true);
        detailsText.text = item.details;
        UpdateRatingRow(item, currentLevel, 0);
        if (item.previewKey != null && item.previewKey.Length > 0) {
            loader.Load(item.previewKey);
        } else {
            loader.Unload();
        }
        UpdatePrices ();
        UpdateBuyButton ();
    }

    private void UpdatePrices() {
        shopPrice.gameObject.SetActive (true);
        shopPrice.SetData (totalCoinPrice, totalRubyPrice, totalSapphirePrice);
    }

    private void UpdateBuyButton() {
        // Any positive total means at least one row can still level up. e.g. two maxed children
        // and one at level 2 of 5 leave only that child's price, so the button stays enabled.
        if (totalCoinPrice > 0f || totalRubyPrice > 0f || totalSapphirePrice > 0f) {
            buyButton.interactable = true;
            buyButtonText.text = "Purchase!";
            buyButtonText.color = Color.white;
        } else {
            buyButton.interactable = false;
            buyButtonText.text = "Max Level!";
            buyButtonText.color = new Color (0.7f, 0.7f, 0.7f);
        }
    }

    private void UpdateRatingRow(ShopUpgradeItem item, int currentLevel, int index) {
        float currentValue = item.ValueLevelProgress(currentLevel);
        ratings.SetValueForIndex(currentValue, index, 0);

        // At level 5 of max 5 nothing is added, so a fully upgraded row adds no cost and shows no
        // next-level value.
        if (currentLevel < item.maxLevel) {
            float nextValue = item.ValueLevelProgress(currentLevel + 1);
            ratings.SetValueForIndex(nextValue, index, 1);
            // Totals accumulate across calls, so callers must zero them first.
            totalCoinPrice += item.UpgradePriceForLevel(currentLevel + 1);
            totalRubyPrice += item.UpgradeRubiesForLevel(currentLevel + 1);
            totalSapphirePrice += item.UpgradeSapphiresForLevel(currentLevel + 1);
        }

        // A cached sprite shows at once. If the lookup returns null, the row gets a null sprite
        // for now, one pending load is counted, and DidLoadThumbBundle redraws later.
        if (item.thumb != null) {
            Sprite img = AssetLoader.Instance.ObjectForKey <Sprite>(item.thumb.assetName, typeof(Sprite));
            ratings.SetSpriteForIndex(img, index);

            if (img == null) {
                assetsToLoad++;
                AssetLoader.Instance.LoadAssetBundle(item.thumb.assetBundleName, DidLoadThumbBundle);
            }
        }
    }

    private void DidLoadThumbBundle(string bundlename) {
        assetsToLoad--;
        // Only the last outstanding load triggers a redraw: three missing thumbnails give three
        // callbacks and one reload. Passing the stored itemGroup means single-item mode reloads
        // through the null branch.
        if (assetsToLoad == 0) {
            ReloadThumbs(itemGroup);
        }
    }

    /// <summary>
    /// Re-runs UpdateRatingRow from zeroed totals; a null group reloads the single item.
    /// </summary>
    public void ReloadThumbs(ShopUpgradeItemGroup itemGroup) {
        totalCoinPrice = 0f;
        totalRubyPrice = 0f;
        totalSapphirePrice = 0f;
        if (itemGroup == null) {
            UpdateRatingRow(item, currentLevel, 0);
            return;
        }
        currentLevel = PlayerData.Instance.LevelForKey(itemGroup.key);

        for (int i=0; i<itemGroup.children.Count; i++) {
            ShopUpgradeItem item = itemGroup.children[i];
            int currentLevel = PlayerData.Instance.LevelForKey(item.key);
            UpdateRatingRow(item, currentLevel, i);
        }
    }

    public void DidPressBuyButton() {
        // All three balances must cover their totals; a shortfall in any one opens the purchase
        // modal instead of buying.
        if (PlayerData.Instance.CurrentCoins >= totalCoinPrice &&
            PlayerData.Instance.CurrentRubies >= totalRubyPrice &&
            PlayerData.Instance.CurrentSapphires >= totalSapphirePrice) {
            if (itemGroup != null) {
                BuyMultipleLevels(itemGroup.children);
            } else {
                BuyLevel(item);
            }
        } else {
            GameObject modal = GameObject.Instantiate(purchaseModalPrefab);
            // The modal is parented to the shop panel and stretched to fill it by zeroing both
            // offsets.
            modal.transform.SetParent(shopPanel.gameObject.transform);
            modal.transform.localScale = Vector3.one;
            ((RectTransform)modal.transform).offsetMin = Vector2.zero;
            ((RectTransform)modal.transform).offsetMax = Vector2.zero;
            ShopPurchaseModal purchaseModal = modal.GetComponent<ShopPurchaseModal>();
            purchaseModal.SetFrame(shopframe);
            // Coins are checked first, so a coin shortage shows the coin offer even if gems are
            // also short. Otherwise rubies or sapphires are short, and the gem offer is shown.
            if (PlayerData.Instance.CurrentCoins < totalCoinPrice) {
                purchaseModal.SetData("coins");
            } else {
                purchaseModal.SetData("gems");
            }
        }
    }

    public void BuyMultipleLevels(List<ShopUpgradeItem> items) {
        // One StartTransaction/EndTransaction pair wraps every item bought by a single press.
        purchaseSource.StartTransaction();
        foreach(ShopUpgradeItem item in items) {
            BuyItem(item);
        }
        purchaseSource.EndTransaction();
    }

    public void BuyLevel(ShopUpgradeItem item) {
        purchaseSource.StartTransaction();
        BuyItem(item);
        purchaseSource.EndTransaction();
    }

    private void BuyItem(ShopUpgradeItem item) {
        int currentLevel = PlayerData.Instance.LevelForKey(item.key);
        // Buys exactly the next level, and only below max and with the source's approval. Maxed or
        // refused items are skipped without notice, so a group purchase can be partial.
        if (currentLevel < item.maxLevel && purchaseSource.CanBuyKey(item.key, currentLevel + 1)) {
            purchaseSource.BuyKey(item.key, currentLevel + 1);
        }
    }

    /// <summary>
    /// Replays the matching SetPanelData overload to re-read levels from PlayerData; with nothing
    /// selected it does nothing.
    /// </summary>
    public void Refresh() {
        if (itemGroup != null) {
            SetPanelData(itemGroup);
        } else if (item != null) {
            SetPanelData(item);
        }
    }
}
