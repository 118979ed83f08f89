/*
 * Shows an upgrade's price in coins, rubies and sapphires, hiding each currency's display when its
 * price is exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.Constants;

public class ShopPrice : MonoBehaviour {
    [SerializeField]
    private GameObject coinPriceContainer;
    [SerializeField]
    private GameObject rubyPriceContainer;
    [SerializeField]
    private GameObject sapphirePriceContainer;
    [SerializeField]
    private GameObject gemsContainer;
    [SerializeField]
    private Text coinPriceText;
    [SerializeField]
    private Text rubyPriceText;
    [SerializeField]
    private Text sapphirePriceText;

    /// <summary>
    /// All three amounts are formatted with the same coin formatter; a price of 0 hides that
    /// currency's container instead of showing a zero.
    /// </summary>
    public void SetData(float coinPrice, float rubyPrice, float sapphirePrice)
    {
        if (coinPrice == 0)
        {
            this.coinPriceContainer.SetActive(false);
        }
        else
        {
            this.coinPriceContainer.SetActive(true);
            this.coinPriceText.text = Constants.FormattedCoins(coinPrice);
        }

        if (rubyPrice == 0)
        {
            this.rubyPriceContainer.SetActive(false);
        }
        else
        {
            this.rubyPriceContainer.SetActive(true);
            this.rubyPriceText.text = Constants.FormattedCoins(rubyPrice);
        }

        if (sapphirePrice == 0)
        {
            this.sapphirePriceContainer.SetActive(false);
        }
        else
        {
            this.sapphirePriceContainer.SetActive(true);
            this.sapphirePriceText.text = Constants.FormattedCoins(sapphirePrice);
        }

        // The shared gem container is optional; when present it is hidden only when both the ruby
        // and sapphire prices are zero.
        if (this.gemsContainer != null)
        {
            if (rubyPrice == 0f && sapphirePrice == 0f)
            {
                this.gemsContainer.SetActive(false);
            }
            else
            {
                this.gemsContainer.SetActive(true);
            }
        }

    }
}
