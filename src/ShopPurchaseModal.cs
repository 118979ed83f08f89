/*
 * Tells the player that a currency is short and routes the call-to-action button to the owning
 * frame's coin or gem purchase screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;
using TalnoRa.UI;

public class ShopPurchaseModal : MonoBehaviour {
    [SerializeField]
    private Frame frame;
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Text buttonText;

    private string currency;

    public void SetFrame(Frame frame)
    {
        this.frame = frame;
    }

    /// <summary>
    /// The currency name is stored for PurchaseMoreCurrency and inserted as typed into all three
    /// texts.
    /// </summary>
    public void SetData(string currency)
    {
        this.currency = currency;
        title.text = string.Format("Need more {0}", currency);
        description.text = string.Format("You don't have enough {0} to purchase this upgrade", currency);
        buttonText.text = string.Format("Get more {0}", currency);
    }

    /// <summary>
    /// Chooses the action by the frame's runtime type; a frame of neither type does nothing.
    /// </summary>
    public void PurchaseMoreCurrency()
    {
        if (this.frame as ShopFrame)
        {
            // Only the exact string "coins" opens coin purchases; any other currency opens gems.
            if (currency == "coins")
            {
                ((ShopFrame)this.frame).DidPressCoins();
            }
            else
            {
                ((ShopFrame)this.frame).DidPressGems();
            }
        }
        else if (this.frame as VenueFrame)
        {
            // A venue frame acts only on "coins"; other currencies do nothing here.
            if (currency == "coins")
            {
                ((VenueFrame)this.frame).DidPressCoins();
            }
        }
    }

    /// <summary>
    /// Destroys the whole modal object, so it has to be created again to show it once more.
    /// </summary>
    public void CloseModal()
    {
        GameObject.Destroy(this.gameObject);
    }
}
