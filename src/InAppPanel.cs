/*
 * Builds a horizontal row of store items for the "coins" or "gems" type and acts as their buy
 * source. SetType sizes the cells to the scroll view's height, then LoadItems instantiates one
 * InAppItem per template entry and widens the container to fit them. ResetPosition then scrolls
 * back to the start, and ClearItems destroys the items again. A purchase turns off input on the
 * owning frame until a PurchaseModalCloseEvent arrives.
 */
using Inutil;
using TalnoRa.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InAppPanel : IndicatorLoad, IInAppItemSource
{
    [SerializeField]
    private InAppFrame inAppFrame;
    [SerializeField]
    private Transform targetParent;
    [SerializeField]
    private GameObject inAppItemPrefab;
    [SerializeField]
    private GridLayoutGroup layoutGroup;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private Text title;
    [SerializeField]
    private InAppList inAppTemplates;

    private List<InAppItem> inAppItems;
    [SerializeField]
    private GameObject purchaseCompleteModal;
    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Text purchaseCompleteTitle;
    [SerializeField]
    private Text purchaseCompleteBody;
    [SerializeField]
    private Button purchaseCompleteButton;

    private string type;
    private InAppType currentType;

    private float coinCount;
    private int rubyCount;
    private int sapphireCount;

    private float currentCoinCount;
    private float currentRubyCount;
    private float currentSapphireCount;



    private void Awake()
    {
        
        inAppItems = new List<InAppItem>();
        // The loading indicator runs from creation until the first LoadItems call finishes.
        StartIndicator();

        purchaseCompleteModal.SetActive(false);
    }

    public void ResetPosition()
    {
        RectTransform targetRect = targetParent.transform as RectTransform;
        targetRect.anchoredPosition = Vector2.zero;
        scrollRect.velocity = Vector2.zero;
    }

    public void UpdateText(string type)
    {

        // Any other type leaves the title unchanged.
        switch(type)
        {
            case "coins":
                title.text = "Get more coins!";
                break;
            case "gems":
                title.text = "Get more gems!";
                break;
        }
    }
    public void SetType(string type)
    {
        this.type = type;

        // Get the viewport dimensions to set the size of the cells
        Vector2 dims = layoutGroup.cellSize;
        // Each cell becomes as tall as the scroll viewport, while its width is kept from the
        // layout group.
        dims.y = scrollRect.transform.GetComponent<RectTransform>().rect.height;
        
        layoutGroup.cellSize = dims;


        LoadItems();

        // Runs after loading so a new list starts at its first item with no leftover scroll
        // momentum.
        ResetPosition();
    }
    public void LoadItems()
    {
        // Any type other than "coins" or "gems" keeps this empty array, so no items are built.
        InAppData[] inappData = new InAppData[0];

        switch (type)
        {
            case "coins":
                title.text = "Get more coins!";
                inappData = inAppTemplates.GetInAppCoins();
                break;
            case "gems":
                title.text = "Get more gems!";
                inappData = inAppTemplates.GetInAppGems();
                break;
           
               
        }

        foreach (InAppData inapp in inappData)
        {
            GameObject instance = Instantiate(inAppItemPrefab);
            // SetParent keeps the world scale by changing the local scale, so the local scale is
            // set back to one afterwards.
            instance.transform.SetParent(targetParent);
            instance.transform.localScale =  Vector3.one;
            InAppItem script = instance.GetComponent<InAppItem>();
            // inAppSource is set before SetInAppData, and a price fetched by Purchaser then
            // replaces the default price text.
            script.inAppSource = this;
            script.SetInAppData(inapp);
            if( Singleton<Purchaser>.Instance.updatedPrices.Contains(inapp.productID))
            {
                script.UpdatePrice((string)Singleton<Purchaser>.Instance.updatedPrices[inapp.productID]);
            }
            // LoadItems appends to inAppItems, so ClearItems must run between two loads or the
            // width also counts the old items.
            inAppItems.Add(script);
        }

        RectTransform containerRect = targetParent.transform as RectTransform;

        // Row width is the cells plus the gaps between them: three cells of 200 with spacing 20
        // give 3*200 + 2*20 = 640. The height is fixed at 100.
        float width = inAppItems.Count * (layoutGroup.cellSize.x) + (inAppItems.Count - 1) * layoutGroup.spacing.x;
        containerRect.sizeDelta = new Vector2(width, 100);
        
        StopIndicator();
    }


    public void ClearItems()
    {
        foreach(InAppItem item in inAppItems)
        {
            Destroy(item.gameObject);
        }
        inAppItems.Clear();

        RectTransform containerRect = targetParent.transform as RectTransform;

        float width = inAppItems.Count * (layoutGroup.cellSize.x) + (inAppItems.Count - 1) * layoutGroup.spacing.x;
        containerRect.sizeDelta = new Vector2(width, 100);
    }

    public void BuyItem(string product_id)
    {
        // Input stays off until DidClosePurchaseModal turns it back on when a
        // PurchaseModalCloseEvent arrives.
        inAppFrame.Interactable = false;
        Singleton<Purchaser>.Instance.PurchaseInApp(product_id);
    }

    private void OnEnable()
    {
        EventManager.Instance.AddListener<PurchaseModalCloseEvent>(DidClosePurchaseModal);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<PurchaseModalCloseEvent>(DidClosePurchaseModal);


    }

    public void DidClosePurchaseModal(PurchaseModalCloseEvent closeEvent)
    {
        inAppFrame.Interactable = true;
    }



}
