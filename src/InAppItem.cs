/*
 * One store tile. SetInAppData fills the text fields, picks the layout for the item type and
 * requests the image's asset bundle, whose callback then sets the item image and the coin or gem
 * icon. The buy button either opens the offers screen for the free entries or asks inAppSource to
 * buy the product ID; the panel sets inAppSource before the data. A one-time Facebook-connect coin
 * reward is also kept here.
 */
using Facebook.Unity;
using Lanretor.AssetLoader;
using TalnoRa.Constants;
using UnityEngine;
using UnityEngine.UI;

public class InAppItem : MonoBehaviour
{
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Image currencyThumbnail;
    [SerializeField]
    private Text coinsCount;
    [SerializeField]
    private GameObject priceParent;
    [SerializeField]
    private GameObject bottomBar;
    [SerializeField]
    private Text itemPrice;

    private InAppData inAppData;
    public IInAppItemSource inAppSource;
    public AssetPlacer placer;

    public void Awake()
    {
        placer.ReplaceAssets(null);
    }
    /// <summary>
    /// Runs once the bundle has loaded and reads inAppData, so SetInAppData must store the data
    /// before requesting the load. Only the Coins and Gems types get a currency icon; any other
    /// type keeps the prefab's icon.
    /// </summary>
    private void DidLoadBundle(string bundlename)
    {
        itemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(inAppData.image.assetName, typeof(Sprite));
        itemImage.SetNativeSize();

        if (inAppData.type == InAppType.Coins)
        {
            currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite));
            currencyThumbnail.SetNativeSize();
        } else if( inAppData.type == InAppType.Gems)
        {
            currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_gems", typeof(Sprite));
            currencyThumbnail.SetNativeSize();
        }
    }

    public void SetInAppData(InAppData data)
    {
        inAppData = data;
        itemName.text = data.name;

        AssetLoader.Instance.LoadAssetBundle(data.image.assetBundleName, DidLoadBundle);

        coinsCount.text = Constants.FormattedCoins(data.quantity);

        SetType(data.itemType);

        // An empty priceString falls back to the raw cost, so a cost of 0.99 gives "US$0.99". A
        // store price passed to UpdatePrice can later overwrite either value.
        if (data.priceString.Length > 0)
        {
            itemPrice.text = data.priceString;
        }
        else
        {
            itemPrice.text = "US$" + data.cost;
        }

    }


    /// <summary>
    /// Regular items get a gold name of (255, 207, 105) on the 0–255 scale and show the price; any
    /// other type shows the bottom bar instead.
    /// </summary>
    private void SetType(InAppItemType type)
    {
        if( type == InAppItemType.Regular)
        {
            itemName.color = new Color(1.0f, 0.8117647f, 0.4117647f);
            priceParent.SetActive(true);
            bottomBar.SetActive(false);
        } else
        {
            itemName.color = Color.white;
            priceParent.SetActive(false);
            bottomBar.SetActive(true);

        }
    }

    public InAppData GetInAppData()
    {
        return inAppData;
    }

    public void DidPressBuyButton()
    {

        // The two free product IDs are never bought; pressing buy on them opens the offers screen.
        if (inAppData.productID == "coins_free" || inAppData.productID == "gems_free")
        {
            PPFrameManager.Instance.ShowOffers();

        }
        else
        {
            inAppSource.BuyItem(inAppData.productID);
        }
    }
    public void UpdatePrice(string price)
    {
        itemPrice.text = price;
    }

    void TryFriendsCallback()
    {
   
    }
    private void TryLikeCallback(bool callback)
    {
        if (FB.IsLoggedIn)
        {

        }
    }

    private void DidFBConnect()
    {
        if (FB.IsLoggedIn)
        {
            // A level of zero or less means the reward has not yet been given. Setting the key to
            // 1 makes this a one-time grant of 100 coins, and the event tells the currency
            // displays to refresh.
            int facebookLevel = PlayerData.Instance.LevelForKey("FB_CONNECTED");

            if (facebookLevel <= 0)
            {
                PlayerData.Instance.EarnCoins(100f);
                PlayerData.Instance.SetKeyValue("FB_CONNECTED", 1);
                Inutil.Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());
            }
        }
    }

    public void DidFBLike()
    {
    }

    public void DidFBInvite()
    {
    }
}
