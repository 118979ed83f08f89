/*
 * Drives one row of the shop list, which shows either a group of upgrades that can expand into
 * child rows or a single upgrade that can be selected and bought. The owning panel sets source and
 * selectTarget, then calls one of the SetUpgradeData overloads; each sets the row's type, sprites
 * and colours and ends with Refresh. Pressing a group row collapses the group expanded before it,
 * asks the source for one row per child, places those rows just below it and slides each in with a
 * staggered coroutine. Two static fields shared by every row track the expanded group and the
 * highlighted single row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Inutil;

public class ShopItem : MonoBehaviour {
    /// <summary>
    /// Multiple marks a group row that expands into child rows; Single marks one upgrade that can
    /// be highlighted and bought.
    /// </summary>
    public enum ShopItemType
    {
        Multiple = 0,
        Single = 1
    }

    public IShopItemSelect selectTarget;
    public ShopItemType type;

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text newText;
    [SerializeField]
    private Image buyIndicator;
    [SerializeField]
    private Image expandSign;
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private Image ratingFill;
    [SerializeField]
    private Image ratingBg;
    [SerializeField]
    private Button button;
    [SerializeField]
    private RectTransform transformRect;
    [SerializeField]
    private RatingPanel ratings;

    private ShopUpgradeItemGroup itemGroup;
    private ShopUpgradeItem item;

    private int currentLevel;
    public string key;
    private int _childLevel;
    private bool selected;

    public IShopItemGroupSource source;
    public List<ShopItem> expansionChildren = new List<ShopItem>();

    /// <summary>
    /// The one expanded group across all rows; being static, pressing any group row can collapse a
    /// group owned by another row.
    /// </summary>
    private static ShopItem currentSelected;
    /// <summary>
    /// The one highlighted single row across all rows, swapped by TrySelect.
    /// </summary>
    public static ShopItem currentItem;
    private Coroutine showRoutine;
    /// <summary>
    /// Indent per nesting level in UI units; AnimateIn slides a row to half of this per level.
    /// </summary>
    private static float ChildOffsetPerLevel = 33.0f;

    /// <summary>
    /// Nesting depth of the row; setting it re-applies the indent and moves the row off to the left
    /// at once, so it must be set before ShowItem slides the row in.
    /// </summary>
    public int ChildLevel
    {
        get
        {
            return _childLevel;
        }
        set
        {
            _childLevel = value;
            UpdateFrameSize();
        }
    }

    /// <summary>
    /// Sets the row up as an expandable group: it shows the group title, the group's rating sprites
    /// and an expand indicator coloured by whether any child can be bought.
    /// </summary>
    public void SetUpgradeData(ShopUpgradeItemGroup itemGroup)
    {
        this.type = ShopItemType.Multiple;
        this.expandSign.gameObject.SetActive(true);

        this.itemGroup = itemGroup;
        this.titleText.text = itemGroup.Title();
        this.key = itemGroup.key;
        this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_row_main_unlocked", typeof(Sprite));
        this.ratingFill.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(itemGroup.descriptor.ratingFill, typeof(Sprite));
        this.ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(itemGroup.descriptor.ratingBackground, typeof(Sprite));
        this.ratingFill.SetNativeSize();
        this.ratingBg.SetNativeSize();

        this.titleText.color = new Color(1.0f, 0.8117647f, 0.4117647f);
        Outline outline = titleText.GetComponent<Outline>();
        outline.enabled = false;

        ChangeExpandIndicatorColor();

        // The "new" label shows only while shownItems lacks this key; the key is recorded at once,
        // so any later setup of the same key hides the label.
        if (!ShopDisplayData.Instance.shownItems.ContainsKey(this.key))
        {
            this.newText.gameObject.SetActive(true);
            ShopDisplayData.Instance.shownItems[this.key] = 1;
        }
        else
        {
            this.newText.gameObject.SetActive(false);
        }

        this.Refresh();
    }

    /// <summary>
    /// Sets the row up as one upgrade, with a thumbnail in place of the expand indicator when the
    /// item has one.
    /// </summary>
    public void SetUpgradeData(ShopUpgradeItem item)
    {
        this.type = ShopItemType.Single;

        this.item = item;
        this.titleText.text = item.Title();
        this.key = item.key;
        this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub", typeof(Sprite));

        // Rating sprites are used only when both names are present; otherwise both rating images
        // are hidden.
        if (item.ratingFill != null && item.ratingBackground != null)
        {
            this.ratingFill.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingFill, typeof(Sprite));
            this.ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingBackground, typeof(Sprite));
            this.ratingFill.SetNativeSize();
            this.ratingBg.SetNativeSize();
        }
        else
        {
            this.ratingFill.gameObject.SetActive(false);
            this.ratingBg.gameObject.SetActive(false);
        }

        this.titleText.color = new Color(0.8980392f, 0.36078432f, 0.09803922f);
        Outline outline = titleText.GetComponent<Outline>();
        outline.enabled = false;

        // The thumbnail bundle loads asynchronously and DidLoadThumbBundle swaps the sprite in
        // once it is ready; an item with no thumb hides the image.
        if (item.thumb != null)
        {
            AssetLoader.Instance.LoadAssetBundle(item.thumb.assetBundleName, DidLoadThumbBundle);
            this.expandSign.SetNativeSize();
        }
        else
        {
            this.expandSign.gameObject.SetActive(false);
        }

        this.Refresh();
    }

    private bool CanBuyItem()
    {
        return this.CanBuyItem(this.item);
    }

    /// <summary>
    /// Tests the next level, not the current one. With the player at level 2 and maxLevel 3, level
    /// 3 is checked; at level 3, level 4 exceeds maxLevel and the result is false. Otherwise
    /// CanUpgradeToLevel must pass and each balance must cover its cost, with every cost cast to
    /// int so any fraction is dropped.
    /// </summary>
    private bool CanBuyItem(ShopUpgradeItem item)
    {
        int level = PlayerData.Instance.LevelForKey(item.key) + 1;
        if (level > item.maxLevel)
        {
            return false;
        }

        int upgradePrice = (int)item.UpgradePriceForLevel(level);
        int upgradeRubies = (int)item.UpgradeRubiesForLevel(level);
        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(level);

        return item.CanUpgradeToLevel(level) && PlayerData.Instance.CurrentCoins >= upgradePrice
                                                && PlayerData.Instance.CurrentRubies >= upgradeRubies
                                                && PlayerData.Instance.CurrentSapphires >= upgradeSapphires;
    }

    private void DidLoadThumbBundle(string bundlename)
    {
        this.expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(this.item.thumb.assetName, typeof(Sprite));
        this.expandSign.SetNativeSize();
    }

    /// <summary>
    /// A group press notifies the select target with the group and clears any highlighted single
    /// row; a single press notifies with the item and highlights this row.
    /// </summary>
    public void DidPressExpandButton()
    {
        if (this.type == ShopItemType.Multiple)
        {
            // A different group collapses the one open before it and expands this one; pressing
            // the open group again leaves it expanded and only notifies again.
            if (currentSelected != this)
            {
                if (currentSelected != null)
                {
                    currentSelected.CollapseGroup();
                    currentSelected = null;
                }

                this.ExpandGroup();
                currentSelected = this;
                this.selectTarget.DidSelectItemGroup(this.itemGroup);
                this.TrySelect(null);
            }
            else
            {
                this.selectTarget.DidSelectItemGroup(this.itemGroup);
                this.TrySelect(null);
            }
        }
        else
        {
            this.selectTarget.DidSelectItem(item);
            this.TrySelect(this);
        }
    }

    /// <summary>
    /// Deselects the previous row before selecting the new one, so at most one row is highlighted;
    /// passing null only clears the highlight and raises no tutorial event.
    /// </summary>
    private void TrySelect(ShopItem item)
    {
        if (currentItem != null)
        {
            currentItem.DidDeselect();
        }

        currentItem = item;

        if (currentItem != null)
        {
            currentItem.DidSelect();
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_SELECT_" + item.key));
        }
    }

    /// <summary>
    /// Recolours with the current affordability, so a highlighted row still shows whether it can be
    /// bought.
    /// </summary>
    private void DidSelect()
    {
        this.selected = true;
        this.ChangeRowColor(this.selected, this.CanBuyItem());
    }

    private void DidDeselect()
    {
        this.selected = false;
        this.ChangeRowColor(this.selected, this.CanBuyItem());
    }

    /// <summary>
    /// Restores the closed look, stops each child's slide and hands every child back to the source;
    /// the list is emptied afterwards because the loop reads it.
    /// </summary>
    private void CollapseGroup()
    {
        this.titleText.color = new Color(1.0f, 0.8117647f, 0.4117647f);
        Outline outline = titleText.GetComponent<Outline>();
        outline.enabled = false;

        this.expandSign.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        foreach (ShopItem child in this.expansionChildren)
        {
            child.ClearAnimation();
            this.source.ReturnItemForKey(child, child.key);
        }

        this.expansionChildren.Clear();
    }

    /// <summary>
    /// Opens the group: every child of the group data is fetched from the source as a new row,
    /// indented one level deeper and slid in below this row.
    /// </summary>
    private void ExpandGroup()
    {
        this.titleText.color = Color.white;
        Outline outline = titleText.GetComponent<Outline>();
        outline.enabled = true;
        outline.effectColor = new Color(255, 0, 0);

        this.expandSign.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);

        // Children are placed right after this row in order: with this row at sibling index 3,
        // three children land at 4, 5 and 6.
        int currentIndex = this.transform.GetSiblingIndex();
        int childIndex = 0;

        foreach (ShopUpgradeItem child in this.itemGroup.children)
        {
            ShopItem childRow = this.source.ItemForKey(child.key);
            childRow.transform.SetParent(this.transform.parent);
            childRow.transform.SetSiblingIndex(currentIndex + childIndex + 1);
            this.expansionChildren.Add(childRow);
            childRow.ChildLevel = this.ChildLevel + 1;
            // Staggers the slides: children 0, 1 and 2 start after 0, 0.1 and 0.2 seconds.
            childRow.ShowItem(0.1f * childIndex);

            childIndex++;
        }
    }

    /// <summary>
    /// Reloads the level, sets the rating bar from the item's or group's progress, then recolours:
    /// single rows by affordability, group rows by their expand indicator.
    /// </summary>
    public void Refresh()
    {
        this.currentLevel = PlayerData.Instance.LevelForKey(this.key);

        float progress = 0.0f;
        if (this.type == ShopItemType.Single)
        {
            progress = this.item.Progress();
        }
        else
        {
            progress = this.itemGroup.Progress();
        }
        
        this.ratings.SetRating(progress, 0);

        if (this.type == ShopItemType.Single)
        {
            this.ChangeRowColor(this.selected, this.CanBuyItem());
        }
        else
        {
            this.ChangeExpandIndicatorColor();
        }
    }

    /// <summary>
    /// Turns the expand indicator green as soon as one child can be bought, stopping at the first
    /// match.
    /// </summary>
    public void ChangeExpandIndicatorColor()
    {
        bool buyable = false;
        foreach (ShopUpgradeItem child in this.itemGroup.children)
        {
            if (this.CanBuyItem(child))
            {
                buyable = true;
                break;
            }
        }

        if (buyable)
        {
            this.expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_expand_indicator_green", typeof(Sprite));
        }
        else
        {
            this.expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_expand_indicator", typeof(Sprite));
        }
    }

    /// <summary>
    /// Picks one of four row backgrounds from buyable and selected; when buyable the rating
    /// background uses the item's sprite name with "_green" appended.
    /// </summary>
    public void ChangeRowColor(bool selected, bool buyable)
    {
        if (buyable)
        {
            this.ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(this.item.ratingBackground + "_green", typeof(Sprite));
            this.ratingBg.SetNativeSize();
            this.titleText.color = new Color(0.8352941f, 1.0f, 0.79607844f);
            Outline outline = titleText.GetComponent<Outline>();
            outline.enabled = false;

            if (selected)
            {
                this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_green_selected", typeof(Sprite));
            }
            else
            {
                this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_green", typeof(Sprite));
            }
        }
        else
        {
            this.ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(this.item.ratingBackground, typeof(Sprite));
            this.ratingBg.SetNativeSize();
            this.titleText.color = new Color(0.8980392f, 0.36078432f, 0.09803922f);
            Outline outline = titleText.GetComponent<Outline>();
            outline.enabled = false;

            if (selected)
            {
                this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub_selected", typeof(Sprite));
            }
            else
            {
                this.backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub", typeof(Sprite));
            }
        }
    }

    /// <summary>
    /// At level 2 the left edge is inset 66 units; the row is then placed one full width to the
    /// left, the start point AnimateIn slides from.
    /// </summary>
    private void UpdateFrameSize()
    {
        this.transformRect.offsetMin = new Vector2(ShopItem.ChildOffsetPerLevel * _childLevel, this.transformRect.offsetMin.y);
        this.transformRect.anchoredPosition = new Vector2(-this.transformRect.rect.width, 0);
    }

    /// <summary>
    /// Stops a running slide so two coroutines never move the same row; called before each new
    /// slide and when the group collapses.
    /// </summary>
    private void ClearAnimation()
    {
        if (this.showRoutine != null)
        {
            this.StopCoroutine(this.showRoutine);
            this.showRoutine = null;
        }
    }

    private void ShowItem(float delay)
    {
        this.ClearAnimation();
        this.showRoutine = this.StartCoroutine(this.AnimateIn(delay));
    }

    /// <summary>
    /// After the delay each frame covers 60% of the remaining distance. From 400 units away, the
    /// gap shrinks to 160, 64, 25.6 and so on, falling under 0.2 after nine frames, and then the
    /// position snaps onto the target.
    /// </summary>
    private IEnumerator AnimateIn(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The target is 16.5 units per level, so a level-1 child rests 16.5 units right of zero.
        Vector2 targetVector = Vector2.zero + (new Vector2(ChildOffsetPerLevel * 0.5f, 0)) * this._childLevel;
        while (Vector2.Distance(this.transformRect.anchoredPosition, targetVector) > 0.2f)
        {
            this.transformRect.anchoredPosition = Vector2.Lerp(this.transformRect.anchoredPosition, targetVector, 0.6f);
            yield return null;
        }

        this.transformRect.anchoredPosition = targetVector;
        yield return null;

        // Cleared at the end so ClearAnimation sees that no slide is running.
        this.showRoutine = null;
        yield break;
    }
}
