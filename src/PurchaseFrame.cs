/*
 * Purchase result modal. On success it credits the currency at once, keeps the balance from before
 * crediting, saves and reports the purchase. PurchaseComplete later animates the gain as orbs from
 * the done button, then closes the frame. An error zeroes every amount, so closing then spawns
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;

public class PurchaseFrame : ScalingFrame {

    [SerializeField]
    private Text title;
    [SerializeField]
    private Text body;
    [SerializeField]
    private Button doneButton;

    /// <summary>
    /// Amounts granted; each purchase gets a new instance, so the currencies not bought stay zero.
    /// </summary>
    private float coinCount;
    private int rubyCount;
    private int sapphireCount;

    /// <summary>
    /// Balances read before crediting, given to the spawner as each animation's starting value.
    /// </summary>
    private float currentCoinCount;
    private float currentRubyCount;
    private float currentSapphireCount;

    private bool canRemove;

    public void PurchaseSuccess(string productId, InAppType type, int quantity) {

        if(type == InAppType.Coins) {
            coinCount = quantity;
            currentCoinCount = PlayerData.Instance.CurrentCoins;
            PlayerData.Instance.EarnCoins(coinCount);

            title.text = "Purchase Coins Completed";
            body.text = "Thank you for your purchase. You have received " + quantity + " coins.";
        }
        else if(type == InAppType.Gems) {
            // Integer division splits gems evenly, so a quantity of 7 gives 3 rubies and 3
            // sapphires.
            rubyCount = quantity / 2;
            sapphireCount = quantity / 2;
            currentRubyCount = PlayerData.Instance.CurrentRubies;
            currentSapphireCount = PlayerData.Instance.CurrentSapphires;

            PlayerData.Instance.EarnRubyGems(rubyCount);
            PlayerData.Instance.EarnSapphireGems(sapphireCount);

            title.text = "Purchase Gems Completed";
            body.text = "Thank you for your purchase. You have received " + rubyCount + " rubies and " + sapphireCount + " sapphires.";
        }

        PlayerManager.Instance.Save();
        AnalyticsManager.DidPurchase(productId);

    }
    public void PurchaseError(string failureReason) {

        coinCount = 0;
        rubyCount = 0;
        sapphireCount = 0;

        currentCoinCount = 0;
        currentRubyCount = 0;
        currentSapphireCount = 0;

        title.text = "Error on purchasing";
        body.text = "Reason: " +  failureReason;

    }

    public void PurchaseComplete() {
        Vector3 origin = doneButton.transform.position;

        CurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<CurrencySpawner>();

        // Resets the shared counter before any orbs are spawned.
        CurrencyItem.total = 0;
        if(coinCount > 0) {
            // At least 50 orbs, one per 2000 coins beyond that: 10000 coins give 50 orbs of 200,
            // 200000 give 100 orbs of 2000.
            int coins = Mathf.Max((int)(coinCount / 2000), 50);
            float coinsPerOrb = coinCount / coins;
            spawner.SpawnItem(origin, currentCoinCount, coins, coinsPerOrb, CurrencyType.Coin);
        }
        if(rubyCount > 0) {
            // Integer division with a floor of 10 orbs: 25 rubies give 10 orbs of 2.5, 1000 give
            // 20 orbs of 50; sapphires use the same rule.
            int rubies = Mathf.Max((int)(rubyCount / 50), 10);
            float rubiesPerOrb = (float)rubyCount / rubies;
            spawner.SpawnItem(origin, currentRubyCount, rubies, rubiesPerOrb, CurrencyType.Ruby);
        }
        if (sapphireCount > 0) {
            int sapphires = Mathf.Max((int)(sapphireCount / 50), 10);
            float sapphiresPerOrb = (float)sapphireCount / sapphires;
            spawner.SpawnItem(origin, currentSapphireCount, sapphires, sapphiresPerOrb, CurrencyType.Sapphire);
        }


        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new PurchaseModalCloseEvent());

        canRemove = true;
        PPFrameManager.Instance.HideCurrent(true);

    }

}



public class PurchaseModalCloseEvent : GameEvent { }
