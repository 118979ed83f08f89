/*
 * One row in the offers list. OffersPanel creates it and calls SetOffersData, which fills the text
 * and asks AssetLoader for the image bundle. DidLoadBundle then sets the item image and, for coin
 * or gem offers, the currency icon. DidPressBuyButton dispatches on the offer's productID to an
 * ad, login, like, invite or follow flow. It hands OffersPanel callbacks for rewards and shows a
 * modal when the offer has already been used.
 */
using Facebook.Unity;
using Inutil;
using Lanretor.AssetLoader;
using TalnoRa.Constants;
using UnityEngine;
using UnityEngine.UI;

public class OffersItem : MonoBehaviour
{
    [SerializeField]
    private Text itemName;

    [SerializeField]
    private Image itemImage;

    [SerializeField]
    private Image currencyThumbnail;

    [SerializeField]
    private Text coinsCount;

    public OffersPanel panel;
    private OffersData offerData;

    public IInAppItemSource inAppSource;
    public AssetPlacer placer;

    public void Awake()
    {}

    void DidLoadBundle(string bundlename)
    {
        // Runs once the bundle is ready and reads offerData, which SetOffersData stores before it
        // requests the load.
        this.itemImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(this.offerData.image.assetName,typeof(Sprite));
        this.itemImage.SetNativeSize();

        // Offer types other than Coins and Gems keep whatever currency icon the prefab had.
        if (this.offerData.type == InAppType.Coins)
        {
            this.currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite));
            this.currencyThumbnail.SetNativeSize();
        }
        else if (this.offerData.type == InAppType.Gems)
        {
            this.currencyThumbnail.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_gems", typeof(Sprite));
            this.currencyThumbnail.SetNativeSize();
        }
    }

    public void SetOffersData(OffersData data)
    {
        this.offerData = data;
        this.itemName.text = data.name;
        AssetLoader.Instance.LoadAssetBundle(data.image.assetBundleName, this.DidLoadBundle);

        this.coinsCount.text = Constants.FormattedCoins(data.quantity);
    }

    public OffersData GetOffersData()
    {
        return offerData;
    }

    public void DidPressBuyButton()
    {
        if (this.offerData.productID == "play_video_ad"){
            int remaining = PlayerData.Instance.LevelForKey("INCENTIVE_REMAINING");
            // The video plays only when INCENTIVE_REMAINING is above 0 and AdManager reports an ad
            // ready; the reward is paid later through panel.DidShowAd.
            if (remaining > 0 && AdManager.HasIncentivizedAds())
            {
                AdManager.RequestIncentivized(panel.DidShowAd);
            }else
            {
                this.panel.ShowModal(false,"No more videos!","You have viewed your daily amount! Try again tomorrow!", "OK!", 0.0f, 0.0f, 0.0f);
            }
            
        }

        else if (this.offerData.productID == "fb_connect")
        {
            // OffersPanel.DidFBConnect sets FB_CONNECTED to 1 after the first paid login; while
            // the key is 0, pressing here tries the login again.
            if (PlayerData.Instance.LevelForKey("FB_CONNECTED") == 0)
            {
                SocialManager.Instance.TryFBLogin( this.panel.DidFBConnect);
            }else
            {
                this.panel.ShowModal(false, "Already Connected!", "You have already claimed this offer!", "OK!", 0.0f, 0.0f, 0.0f);
            }
        }

        else if (this.offerData.productID == "fb_like")
        {
            if (PlayerData.Instance.LevelForKey("FB_LIKED") == 0)
            {
                // The like and follow rewards are not granted here; OffersPanel checks them when
                // the app resumes and then sets the flags tested in these branches.
                SocialManager.Instance.TryLikePage();
            }else
            {
                this.panel.ShowModal(false, "Already Liked!", "You have already claimed this offer!", "OK!", 0.0f, 0.0f, 0.0f);
            }
        }

        else if (this.offerData.productID== "fb_invite")
        {
            // Invites have no once-only flag check, so each press opens a new request.
            SocialManager.Instance.TryInviteFriends(this.panel.TryFriendsCallback);
        }

        else if (this.offerData.productID == "tw_follow")
        {
            if (PlayerData.Instance.LevelForKey("TW_FOLLOW") == 0)
            {
                SocialManager.Instance.TryTwitterFollow();
            }else
            {
                this.panel.ShowModal(false, "Already Followed!", "You have already claimed this offer!", "OK!", 0.0f, 0.0f, 0.0f);
            }
        }


        
    }



}
