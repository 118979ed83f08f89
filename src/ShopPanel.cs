/*
 * Builds and manages the shop list and serves as data source, selection target and purchase
 * handler for its rows and the upgrade panel. Two loaders hold the Items and Venues catalogues,
 * each read once from JSON by a coroutine, and the loader field points at whichever catalogue was
 * last displayed. DidLoadStore rebuilds every row from that loader, skips filtered-out entries and
 * entries that cannot reach their next level, then presses the row at selectedIndex. Rows are kept
 * in the items table by upgrade key, while activeCount and UpdateGridSize keep the grid's height
 * matched to the row count. Purchases go through the IShopPurchase members, which spend
 * currencies, store the new level and refresh every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Inutil;

public class ShopPanel : IndicatorLoad, IShopItemSelect, IShopItemGroupSource, IShopPurchase {

    [SerializeField]
    private GridLayoutGroup gridLayout;
    private RectTransform targetParent;
    [SerializeField]
    private GameObject shopItemPrefab;

    /// <summary>
    /// Points at loaderItems or loaderVenues, chosen in DidLoadStore; every price lookup and row
    /// build reads it, so it must be set before rows are made.
    /// </summary>
    private ShopUpgradeLoader loader;
    private ShopUpgradeLoader loaderItems;
    private ShopUpgradeLoader loaderVenues;
    /// <summary>
    /// Maps upgrade key to ShopItem for every row made, including expanded child rows.
    /// </summary>
    [SerializeField]
    private Hashtable items;

    [SerializeField]
    private ShopUpgradePanel upgradePanel;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip upgradeAudio;

    [SerializeField]
    private Text activeTab;
    [SerializeField]
    private Text inactiveTab;
    [SerializeField]
    private Button switchTabButton;

    /// <summary>
    /// Row count used for the grid height; raised in LoadShopItem, lowered in ReturnItemForKey and
    /// reset in DidLoadStore.
    /// </summary>
    private int activeCount;
    private ShopItemCategory category = ShopItemCategory.Items;
    /// <summary>
    /// Null means no filter; otherwise only listed group keys get rows.
    /// </summary>
    private List<string> filterList;
    /// <summary>
    /// Non-null while a JSON load runs, which stops a second load from starting.
    /// </summary>
    private Coroutine loadedRoutine;

    private bool isLoadedItems = false;
    private bool isLoadedVenues = false;

    /// <summary>
    /// Index into the loader's groups whose row is pressed automatically after each rebuild.
    /// </summary>
    private int selectedIndex = 0;

    /// <summary>
    /// The level passed is the target level, and all three balances must cover its costs.
    /// </summary>
    bool IShopPurchase.CanBuyKey(string key, int level)
    {
        ShopUpgradeItem item = this.loader.ItemForKey(key);
        int upgradePrice = (int)item.UpgradePriceForLevel(level);
        int upgradeRubies = (int)item.UpgradeRubiesForLevel(level);
        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(level);
        return item.CanUpgradeToLevel(level) && PlayerData.Instance.CurrentCoins >= upgradePrice
                                                && PlayerData.Instance.CurrentRubies >= upgradeRubies
                                                && PlayerData.Instance.CurrentSapphires >= upgradeSapphires;
    }

    /// <summary>
    /// Spends the coin, ruby and sapphire costs of the given level, adds the coins to the
    /// upgrade-spending stat, stores the level under the key and runs the item's OnBuy; saving
    /// happens later in EndTransaction.
    /// </summary>
    void IShopPurchase.BuyKey(string key, int level)
    {
        ShopUpgradeItem item = this.loader.ItemForKey(key);
        int upgradePrice = (int)item.UpgradePriceForLevel(level);
        PlayerData.Instance.SpendCoins(upgradePrice);
        PlayerData.Instance.IncrementKey("STATS_COINS_SPENT_UPGRADES", upgradePrice);

        int upgradeRubies = (int)item.UpgradeRubiesForLevel(level);
        PlayerData.Instance.SpendRubyGems(upgradeRubies);

        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(level);
        PlayerData.Instance.SpendSapphireGems(upgradeSapphires);

        PlayerData.Instance.SetKeyValue(key, level);
        item.OnBuy(level);

        EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_BUY_" + key));
    }

    int IShopPurchase.PriceForKey(string key, int level)
    {
        ShopUpgradeItem item = this.loader.ItemForKey(key);
        return (int)item.UpgradePriceForLevel(level);
    }

    void IShopPurchase.StartTransaction()
    {
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SHOP_START_TRANSACTION"));
    }

    /// <summary>
    /// Plays the upgrade sound, saves the player and refreshes every row, so affordability colours
    /// reflect the new balances.
    /// </summary>
    void IShopPurchase.EndTransaction()
    {
        this.audioSource.clip = this.upgradeAudio;
        AudioManager.PlaySFX(this.audioSource);

        PlayerManager.Instance.Save();
        RefreshStoreItems();

        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SHOP_END_TRANSACTION"));
    }

    ShopItem IShopItemGroupSource.ItemForKey(string key)
    {
        return this.LoadShopItem(key);
    }

    /// <summary>
    /// Looks the row up by its own key; a row not in the table is left alone. Otherwise the row is
    /// destroyed and the grid shrinks by one row.
    /// </summary>
    void IShopItemGroupSource.ReturnItemForKey(ShopItem item, string key)
    {
        if (this.items.Contains(item.key))
        {
            this.activeCount--;
            this.items.Remove(item.key);
            GameObject.Destroy(item.gameObject);

            this.UpdateGridSize();
        }
    }

    private void Awake()
    {
        this.items = new Hashtable();
        // Rows are parented to the grid's RectTransform, and its height is what UpdateGridSize
        // resizes.
        this.targetParent = this.gridLayout.transform as RectTransform;
        this.loaderItems = new ShopUpgradeLoader();
        this.loaderVenues = new ShopUpgradeLoader();

        this.isLoadedItems = false;
        this.isLoadedVenues = false;
    }

    private void Start()
    {
        this.upgradePanel.purchaseSource = this;
    }

    /// <summary>
    /// Each pair is parsed as a bool, and text that fails to parse gives false; every pair sets all
    /// selectables under the grid, so the last pair decides.
    /// </summary>
    private void DidLoadTutorialEvent(TutorialActionEvent actionEvent)
    {
        if (actionEvent.eventKey == "ActivateShopPanel")
        {
            foreach (ActionKeyPair pair in actionEvent.table)
            {
                bool interactable;
                Boolean.TryParse(pair.value, out interactable);

                Selectable[] selectables = targetParent.GetComponentsInChildren<Selectable>();
                foreach (Selectable selectable in selectables)
                {
                    selectable.interactable = interactable;
                }
            }
        }
    }

    private void OnEnable()
    {
        EventManager.Instance.AddListener<TutorialActionEvent>(DidLoadTutorialEvent);

        // A load that deactivation stopped is started again.
        if (this.loadedRoutine != null)
        {
            this.loadedRoutine = null;
            this.LoadStoreItems();
        }
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    public void RefreshPanel()
    {
        this.LoadStoreItems();
    }

    /// <summary>
    /// An empty list removes the filter; either way the list is rebuilt.
    /// </summary>
    public void UpdateFilterList(List<string> filteredList)
    {
        if (filteredList.Count == 0)
        {
            this.filterList = null;
        }
        else
        {
            this.filterList = filteredList;
        }

        this.LoadStoreItems();
    }

    /// <summary>
    /// Destroys and forgets every row; activeCount is left as it is, and DidLoadStore resets it.
    /// </summary>
    private void ClearItems()
    {
        foreach (ShopItem shopItem in this.items.Values)
        {
            GameObject.Destroy(shopItem.gameObject);
        }

        this.items.Clear();
    }

    /// <summary>
    /// Rebuilds at once when the active catalogue is loaded; otherwise starts its load unless one
    /// is running, greying the tab switch meanwhile. The callback re-reads category, so if
    /// SetCategory changed it mid-load the other catalogue is loaded next.
    /// </summary>
    private void LoadStoreItems()
    {
        if (this.category == ShopItemCategory.Items)
        {
            if (!this.isLoadedItems)
            {
                if (this.loadedRoutine == null)
                {
                    this.StartIndicator();
                    this.loaderItems.Clear();
                    this.switchTabButton.interactable = false;
                    // The finished load marks its own category, then the active category is shown or loaded.
                    this.loadedRoutine = this.StartCoroutine(this.loaderItems.LoadJSON("JSON/ShopItems", () => { this.isLoadedItems = true; this.loadedRoutine = null; this.LoadStoreItems(); }));
                }
            }
            else
            {
                this.DidLoadStore();
            }
        }
        else if (this.category == ShopItemCategory.Venues)
        {
            if (!this.isLoadedVenues)
            {
                if (this.loadedRoutine == null)
                {
                    this.StartIndicator();
                    this.loaderVenues.Clear();
                    this.switchTabButton.interactable = false;
                    this.loadedRoutine = this.StartCoroutine(this.loaderVenues.LoadJSON("JSON/VenueItems", () => { this.isLoadedVenues = true; this.loadedRoutine = null; this.LoadStoreItems(); }));
                }
            }
            else
            {
                this.DidLoadStore();
            }
        }

    }

    /// <summary>
    /// Re-reads levels and affordability for every row and the upgrade panel without rebuilding.
    /// </summary>
    private void RefreshStoreItems()
    {
        foreach (ShopItem shopItem in this.items.Values)
        {
            shopItem.Refresh();
        }

        upgradePanel.Refresh();
    }

    /// <summary>
    /// Flips the category, swaps the tab labels and removes the old rows at once, before the other
    /// catalogue is shown or loaded.
    /// </summary>
    public void SwitchCategory()
    {
        if (category == ShopItemCategory.Items)
        {
            this.category = ShopItemCategory.Venues;
            activeTab.text = "Venues";
            inactiveTab.text = "Items";

            ClearItems();
            this.LoadStoreItems();
        }
        else if (category == ShopItemCategory.Venues)
        {
            this.category = ShopItemCategory.Items;
            activeTab.text = "Items";
            inactiveTab.text = "Venues";

            ClearItems();
            this.LoadStoreItems();
        }
    }

    /// <summary>
    /// Old rows stay until DidLoadStore clears them; the index persists for later rebuilds.
    /// </summary>
    public void SetCategory(ShopItemCategory newCategory, int index)
    {
        this.category = newCategory;
        this.selectedIndex = index;
        if (this.category == ShopItemCategory.Items)
        {
            activeTab.text = "Items";
            inactiveTab.text = "Venues";
        }
        else if (this.category == ShopItemCategory.Venues)
        {
            activeTab.text = "Venues";
            inactiveTab.text = "Items";
        }

        RefreshPanel();
    }

    /// <summary>
    /// Rebuilds the list from the current category's catalogue: picks the loader, clears old rows
    /// and the upgrade panel selection, then makes one row per group that passes the filter and can
    /// reach its next level.
    /// </summary>
    private void DidLoadStore()
    {
        this.activeCount = 0;
        this.loadedRoutine = null;
        this.switchTabButton.interactable = true;

        if (category == ShopItemCategory.Items)
        {
            this.isLoadedItems = true;
            this.loader = this.loaderItems;
        }
        else if (category == ShopItemCategory.Venues)
        {
            this.isLoadedVenues = true;
            this.loader = this.loaderVenues;
        }

        this.ClearItems();

        // Reset Layout
        this.upgradePanel.ClearSelected();
        this.upgradePanel.Refresh();

        // Cells are as wide as the grid so each row spans it.
        Vector2 cellSize = this.gridLayout.cellSize;
        cellSize.x = this.targetParent.rect.width;
        this.gridLayout.cellSize = cellSize;

        // With selectedIndex 2 this holds the third group's key even if that group was skipped;
        // the table then returns null for it and nothing is pressed.
        string clickedItem = null;
        for (int i = 0; i < loader.Count; i++)
        {
            ShopUpgradeItemGroup itemGroup = this.loader.items[i];
            if (i == selectedIndex)
            {
                clickedItem = itemGroup.key;
            }

            int currentLevel = PlayerData.Instance.LevelForKey(itemGroup.descriptor.key);
            if (this.filterList != null)
            {
                if (!this.filterList.Contains(itemGroup.key))
                {
                    continue;
                }
            }

            // A group whose next level cannot be reached, such as one already at its top level,
            // gets no row.
            if (!itemGroup.descriptor.CanUpgradeToLevel(currentLevel + 1))
            {
                continue;
            }

            // LoadShopItem sets every row up as a single item; group types are then set again with
            // their group data.
            ShopItem item = LoadShopItem(itemGroup.key);
            if (itemGroup.type == ShopUpgradeItemGroup.ShopUpgradeType.Single)
            {
                item.SetUpgradeData(itemGroup.descriptor);
            }
            else
            {
                item.SetUpgradeData(itemGroup);
            }
        }

        if (this.items.Count > 0 && clickedItem != null)
        {
            ShopItem item = (ShopItem)items[clickedItem];
            if (item != null)
            {
                item.DidPressExpandButton();
            }

        }


        // The indicator started in LoadStoreItems is stopped only here, after the rows exist.
        StopIndicator();
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_LOAD_SHOP_ITEMS"));
    }

    /// <summary>
    /// Instantiates a row under the grid, resets its scale and position, registers it by key and
    /// wires this panel as its source and select target. Hashtable.Add throws if a row for the key
    /// is already in the table.
    /// </summary>
    private ShopItem LoadShopItem(string key)
    {
        ShopUpgradeItem upgradeItem = this.loader.ItemForKey(key);

        GameObject itemObject = GameObject.Instantiate(this.shopItemPrefab);
        itemObject.transform.SetParent(this.targetParent);
        itemObject.transform.localScale = Vector3.one;
        itemObject.transform.localPosition = Vector3.zero;

        ShopItem shopController = itemObject.GetComponent<ShopItem>();
        this.items.Add(upgradeItem.key, shopController);

        shopController.source = this;
        shopController.selectTarget = this;
        shopController.SetUpgradeData(upgradeItem);

        this.activeCount++;
        this.UpdateGridSize();

        return shopController;
    }

    /// <summary>
    /// Three rows of height 100 with spacing 10 give 3 × 100 + 2 × 10 = 320.
    /// </summary>
    private void UpdateGridSize()
    {
        Vector2 frameSize = this.targetParent.sizeDelta;
        frameSize.y = this.activeCount * this.gridLayout.cellSize.y + (this.activeCount - 1) * this.gridLayout.spacing.y;

        this.targetParent.sizeDelta = frameSize;
    }

    /// <summary>
    /// Shows the upgrade panel and fills it with the pressed group or item.
    /// </summary>
    public void DidSelectItemGroup(ShopUpgradeItemGroup itemGroup)
    {
        this.upgradePanel.gameObject.SetActive(true);
        this.upgradePanel.SetPanelData(itemGroup);
    }

    public void DidSelectItem(ShopUpgradeItem item)
    {
        this.upgradePanel.gameObject.SetActive(true);
        this.upgradePanel.SetPanelData(item);
    }
    
}
