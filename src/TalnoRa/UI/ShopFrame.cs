/*
 * Shop frame that hands category choice and saving to its panel and ties the shop to the tutorial.
 * While enabled it listens for TutorialActionEvent and applies FilterShopList filters. Its buttons
 * raise tutorial condition events as they close the shop or switch to an in-app frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalnoRa.UI {
	public class ShopFrame : ScalingFrame {

		public ShopPanel panel;
		
        /// <summary>
        /// The listener follows the enable state and is skipped when no EventManager instance
        /// exists.
        /// </summary>
        public void OnEnable() {
            if(Inutil.Singleton<EventManager>.Instance != null) {
                Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
            }
        }

        public void OnDisable() {
            if(Inutil.Singleton<EventManager>.Instance != null) {
                Inutil.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
            }
        }

        public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
            if(tutorialEvent.eventKey == "FilterShopList") {
                List<string> filterList = new List<string>();
                // Only each pair's value is kept, in table order, to form the filter list.
                foreach (ActionKeyPair actionPair in tutorialEvent.table) {
                    filterList.Add(actionPair.value);
                }
                panel.UpdateFilterList(filterList);
            }
        }

        public void SetCategory(ShopItemCategory category, int index) {
            panel.SetCategory(category, index);
        }
		
		/// <summary>
		/// The blur is found by the BlurBackground tag at press time, and the tutorial hears
		/// DID_PRESS_SHOP_BACK only after the shop and blur are hidden.
		/// </summary>
		public void DidPressBack() {
			Hide(true);
			PPFrameManager.Instance.HideCurrent(true);

            BlurShaderPanel blurPanel = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
            blurPanel.HideBlur(true);

            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_BACK"));
		}

        public void DidPressCoins() {
            PPFrameManager.Instance.HideCurrent(true);
            PPFrameManager.Instance.ShowInAppCoins();
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_INAPP"));
        }

        /// <summary>
        /// Unlike DidPressCoins, switching to gems raises no tutorial condition.
        /// </summary>
        public void DidPressGems() {
            PPFrameManager.Instance.HideCurrent(true);
            PPFrameManager.Instance.ShowInAppGems();
        }

        public override void DidFocus() {
            base.DidFocus();
        }
        
        public override void DidUnfocus() {
            base.DidUnfocus();

        }

        public void SaveShopData() {
            PlayerManager.Instance.SaveShopData();
        }
    }
}
