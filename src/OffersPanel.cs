/*
 * Builds the offers list and pays its rewards. LoadItems rebuilds one OffersItem per offer from
 * InAppList, hiding the connect offer while logged in and the like offer while logged out. Reward
 * callbacks from the items (ad watched, login, and follow or like confirmed on resume) go through
 * ShowModal. ShowModal credits currency and saves at once, then stores the amounts on an
 * EarningModal so DidPressConfirm can spawn the currency animation when the player confirms. One
 * modal is kept at a time; opening a new one closes the last.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Lanretor.AssetLoader;
using UnityEngine;
using UnityEngine.UI;

public class OffersPanel : MonoBehaviour, IModal
{

    [SerializeField]
    private OffersFrame offersFrame;
    [SerializeField]
    private Transform targetParent;

    [SerializeField]
    private GameObject inAppItemPrefab;

    [SerializeField]
    private GridLayoutGroup layoutGroup;

    [SerializeField]
    private RectTransform gridParent;

    [SerializeField]
    private Text title;

    [SerializeField]
    private InAppList inAppTemplates;

    private List<OffersItem> offerItems;

    [SerializeField]
    private GameObject purchaseModalPrefab;

    [SerializeField]
    private Button backButton;

    EarningModal modal;

    void Awake()
    {
        offerItems = new List<OffersItem>();
    }

    void Start()
    {
        // Makes each grid cell as tall as the grid parent while keeping the prefab width, and
        // moves the list back to its start position.
        Vector2 size = this.layoutGroup.cellSize;
        size.y = this.gridParent.rect.height;
        
        this.layoutGroup.cellSize = size;
        this.targetParent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void LoadItems()
    {
        OffersData[] items = inAppTemplates.GetOffers();

        // Old rows are destroyed before new ones are built, so reloading after a reward does not
        // duplicate them.
        if (this.offerItems.Count > 0)
        {
            foreach (OffersItem item in this.offerItems)
            {
                Destroy(item.gameObject);
            }
            this.offerItems.Clear();
        }

        foreach (OffersData item in items)
        {

            bool show = true;
            // Offers with any other productID are always shown; fb_connect appears only while
            // logged out and fb_like only while logged in.
            if (item.productID == "fb_connect")
                show = FB.IsLoggedIn == false;

            if(item.productID =="fb_like")
                show = FB.IsLoggedIn == true;



            if (show == true)
            {
                GameObject itemObj = Instantiate<GameObject>(this.inAppItemPrefab);
                itemObj.transform.SetParent(this.targetParent);
                itemObj.transform.localScale = Vector3.one;

                OffersItem offerItem = itemObj.GetComponent<OffersItem>();
                // panel is set before the row can be pressed, since every buy branch calls back
                // into it.
                offerItem.panel = this;
                offerItem.SetOffersData(item);
                this.offerItems.Add(offerItem);

            }
            
        }
    }

    public void DidShowAd(bool isSuccessful)
    {
        ShowModal(false, "Congratulations!", "Ad viewed! Here are your coins!", "OK!", AdManager.COIN_REWARD_PER_AD, 0.0f, 0.0f);
        // Reloads so the list reflects any state the reward changed.
        LoadItems();
    }

    // purchase modal
    public void ShowModal(bool showClose, string title, string description, string confirm, float coinAmount, float rubyAmount, float sapphireAmount)
    {
        if (this.modal != null)
        {
            this.modal.Close();
            this.modal = null;
        }

        GameObject modalObject = Instantiate(this.purchaseModalPrefab);
        modalObject.transform.SetParent(this.gameObject.transform);
        modalObject.transform.localScale = Vector3.one;
        // Zero offsets stretch the modal to fill this panel.
        modalObject.GetComponent<RectTransform>().offsetMin = Vector3.zero;
        modalObject.GetComponent<RectTransform>().offsetMax = Vector3.zero;

        this.modal = modalObject.GetComponent<EarningModal>();
        this.modal.modalDelegate = this;
        this.modal.ActivateClose(showClose);
        this.modal.SetString(title, description, confirm);

        // Currency is added to the balance here, before confirm; the modal only animates it. Coins
        // split into pieces of 10, so 500 coins gives coinCount 50 and coinValue 10, and 505 gives
        // 50 pieces of 10.1. Rubies and sapphires split into pieces of 25, so 100 rubies gives 4
        // pieces of 25.
        if (coinAmount > 0.0f)
        {
            this.modal.hasCoin = true;
            // baseCoin keeps the balance from before EarnCoins and is passed to SpawnItem on
            // confirm.
            this.modal.baseCoin = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins((int)coinAmount);
            this.modal.coinCount = (int)(coinAmount / 10.0f);
            this.modal.coinValue = coinAmount / this.modal.coinCount;
        }

        if (rubyAmount > 0.0f)
        {
            this.modal.hasRuby = true;
            this.modal.baseRuby = PlayerData.Instance.CurrentRubies;
            PlayerData.Instance.EarnRubyGems((int)rubyAmount);
            this.modal.rubyCount = (int)(rubyAmount / 25.0f);
            this.modal.rubyValue = rubyAmount / this.modal.rubyCount;
        }

        if (sapphireAmount > 0.0f)
        {
            this.modal.hasSapphire = true;
            this.modal.baseSapphire = PlayerData.Instance.CurrentSapphires;
            PlayerData.Instance.EarnSapphireGems((int)sapphireAmount);
            this.modal.sapphireCount = (int)(sapphireAmount / 25.0f);
            this.modal.sapphireValue = sapphireAmount / this.modal.sapphireCount;
        }

        // Saves after all three earnings, so the reward is stored even if the modal is never
        // confirmed.
        PlayerManager.Instance.Save();
    }

    public void DidCloseModal(BasicModal obj)
    {

    }

    public void DidPressConfirm(BasicModal obj)
    {
        obj.Close();
        EarningModal modal = obj as EarningModal;
        GameObject currencyLayer = GameObject.FindWithTag("CoinLayer");

        CurrencySpawner currencySpawn = currencyLayer.GetComponent<CurrencySpawner>();
        // CurrencyItem.total is zeroed before the three currency types are spawned from the
        // confirm button's position.
        CurrencyItem.total = 0;

        currencySpawn.SpawnItem(obj.confirmButton.transform.position, modal.baseCoin, modal.coinCount, modal.coinValue, CurrencyType.Coin);
        currencySpawn.SpawnItem(obj.confirmButton.transform.position, modal.baseRuby, modal.rubyCount, modal.rubyValue, CurrencyType.Ruby);
        currencySpawn.SpawnItem(obj.confirmButton.transform.position, modal.baseSapphire, modal.sapphireCount, modal.sapphireValue, CurrencyType.Sapphire);
    }

    public void DidFBConnect()
    {
        // Pays 1000 coins only on the first successful login, then sets FB_CONNECTED so it is paid once.
        if (FB.IsLoggedIn)
        {
            int connected = PlayerData.Instance.LevelForKey("FB_CONNECTED");
            if (connected == 0)
            {
                ShowModal(false, "Congratulations!", "FB Connected! Here are your coins!", "OK!", SocialManager.FB_CONNECT_REWARD, 0.0f, 0.0f);
                PlayerData.Instance.SetKeyValue("FB_CONNECTED", 1);
            }
        }
        

        LoadItems();
    }


    public void TryFriendsCallback(IAppRequestResult result)
    {
        Debug.Log("FB FREINDS RESULT: " + result.RawResult);
        // Grants nothing: amounts of 0 skip all three earn blocks.
        ShowModal(false, "Friend Invite Sent!", "You will receive the reward when your friend installs TalnoRa AND connects to Facebook", "OK!", 0, 0.0f, 0.0f);
    }

    public void CheckIfFollowed()
    {
        // On success, clears TW_FOLLOW_WAIT, sets TW_FOLLOW so the buy button then shows the
        // already-followed modal, and pays SocialManager.TW_FOLLOW_REWARD.
        if (SocialManager.CheckIfFollowed() == true)
        {
            PlayerData.Instance.SetKeyValue("TW_FOLLOW_WAIT",0);
            PlayerData.Instance.SetKeyValue("TW_FOLLOW", 1);
            ShowModal(false, "Congratulations!", "Thank you for following us!", "OK!", SocialManager.TW_FOLLOW_REWARD, 0.0f, 0.0f);
        }
    }

    public void CheckIfLiked()
    {
        // Same pattern as the follow check, using the FB_LIKED keys and
        // SocialManager.FB_LIKED_REWARD.
        if (SocialManager.CheckIfLiked() == true)
        {
            PlayerData.Instance.SetKeyValue("FB_LIKED_WAIT", 0);
            PlayerData.Instance.SetKeyValue("FB_LIKED", 1);
            ShowModal(false, "Congratulations!", "Thank you for liking our page!", "OK!", SocialManager.FB_LIKED_REWARD, 0.0f, 0.0f);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // A false pauseStatus means the app has come back to the foreground, where a follow or
        // like made outside the app is checked.
        if (pauseStatus == false)
        {
            CheckIfFollowed();
            CheckIfLiked();
        }
    }
}
