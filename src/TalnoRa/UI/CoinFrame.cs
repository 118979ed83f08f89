/*
 * Keeps the coin, ruby and sapphire bars of a moving frame in step with player data and opens the
 * in-app store from them. While enabled, it listens for tutorial actions and for
 * RefreshCurrencyEvent, which CurrencyItem raises after its last item lands and which refreshes
 * every bar with animation. CurrencyItem also calls the AddAnimated methods directly with each
 * landing item's value. On focus, the bars refresh without animation; if the
 * ANIMATE_PREVIOUS_DAY_COINS level is 1, the coin bar shows the previous day's coins instead, and
 * showing the frame raises a venue-earnings event.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using Lanretor.AssetLoader;

namespace TalnoRa.UI {
    public class CoinFrame : Lanretor.UI.MovingFrame {
        [SerializeField]
        private ShopMoneyBar coinsBar;

        [SerializeField]
        private ShopMoneyBar rubyBar;

        [SerializeField]
        private ShopMoneyBar sapphireBar;

        public void OnEnable() {
            Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
            Inutil.Singleton<EventManager>.Instance.AddListener<RefreshCurrencyEvent>(RefreshCurrency);
        }

        public void OnDisable() {
            // Checked before removing listeners because the singleton instance may be null at this
            // point.
            if(Inutil.Singleton<EventManager>.Instance != null) {
                Inutil.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
                Inutil.Singleton<EventManager>.Instance.RemoveListener<RefreshCurrencyEvent>(RefreshCurrency);
            }
        }

        public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
            if(tutorialEvent.eventKey == "EarnCoins") {
                string amountString = tutorialEvent.table.GetValueForKey("Amount");
                float amountFloat;
                // A missing or unparsable Amount leaves amountFloat at 0, so zero coins are
                // earned.
                float.TryParse(amountString, out amountFloat);

                PlayerData.Instance.EarnCoins(amountFloat);
                RefreshCoinText(true);
            }
        }

        public void DidPressCoins() {
            // From the offers frame, two frames are hidden before the coin store opens. If the
            // coin store is already current, the method returns early, so the blur is not shown
            // either. From the map, the store opens without hiding the map.
            if(PPFrameManager.Instance.CurrentFrame.Identifier == "OFFERSFRAME") {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.HideCurrent(true);

                PPFrameManager.Instance.ShowInAppCoins();
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "INAPPFRAME" && PPFrameManager.Instance.CurrentFrame.subId == "INAPPFRAMECOINS") {
                return;
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME") {
                PPFrameManager.Instance.ShowInAppCoins();
            }
            else {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppCoins();
            }

            // The blur panel is found by tag on every press and is turned on behind the store.
            BlurShaderPanel panel = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
            panel.ShowBlur(true);
        }

        public void DidPressGems() {
            // Same routing as DidPressCoins, but for the gem store and its INAPPFRAMEGEMS sub id.
            if(PPFrameManager.Instance.CurrentFrame.Identifier == "OFFERSFRAME") {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.HideCurrent(true);

                PPFrameManager.Instance.ShowInAppGems();
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "INAPPFRAME" && PPFrameManager.Instance.CurrentFrame.subId == "INAPPFRAMEGEMS") {
                return;
            }
            else if(PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME") {
                PPFrameManager.Instance.ShowInAppGems();
            }
            else {
                PPFrameManager.Instance.HideCurrent(true);
                PPFrameManager.Instance.ShowInAppGems();
            }

            BlurShaderPanel panel = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
            panel.ShowBlur(true);
        }

        public void AddAnimatedCoin(float coin) {
            // Forwards one landing CurrencyItem's value to the coin bar with animation.
            coinsBar.DidChangeCoins(coin, true);
        }

        public void AddAnimatedRuby(float ruby) {
            rubyBar.DidChangeCoins(ruby, true);
        }

        public void AddAnimatedSapphire(float sapphire) {
            sapphireBar.DidChangeCoins(sapphire, true);
        }

        public void RefreshCoinText(bool animated = false) {
            // Each bar is skipped when it is unassigned.
            if(coinsBar != null) {
                coinsBar.DidChangeCoins(PlayerData.Instance.CurrentCoins, animated);
            }
        }

        public void RefreshGemText(bool animated = false) {
            if(rubyBar != null) {
                // The ruby and sapphire bars show the BOOSTER1 and BOOSTER2 quantities from
                // PlayerData.
                rubyBar.DidChangeCoins(PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY"), animated);
            }
            if(sapphireBar != null) {
                sapphireBar.DidChangeCoins(PlayerData.Instance.LevelForKey("BOOSTER2_QUANTITY"), animated);
            }
        }

        public void ShowPreviousCoins() {
            if(coinsBar != null) {
                coinsBar.DidChangeCoins(PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS"), false);
            }
        }

        override public void DidFocus() {
            base.DidFocus();
            RefreshGemText();

            if(PlayerData.Instance.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS") == 1) {
                ShowPreviousCoins();
            }
            else {
                RefreshCoinText();
            }
        }
        
        override protected void DidShow() {
            base.DidShow();

            // The same flag that makes DidFocus show the previous day's coins also raises the
            // venue-earnings event here.
            if(PlayerData.Instance.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS") == 1) {
                Inutil.Singleton<EventManager>.Instance.TriggerEvent(new MapVenue.EarnCoinsFromVenueEvent());
            }

            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new CoinFrameShownEvent());
        }

        public void RefreshCurrency(RefreshCurrencyEvent refreshEvent) {
            RefreshCoinText(true);
            RefreshGemText(true);
        }
    }
}

/// <summary>
/// An event with no data, raised by CurrencyItem when its in-flight count reaches zero and handled
/// by RefreshCurrency.
/// </summary>
public class RefreshCurrencyEvent : GameEvent {}
/// <summary>
/// Raised at the end of every CoinFrame DidShow.
/// </summary>
public class CoinFrameShownEvent : GameEvent {}
