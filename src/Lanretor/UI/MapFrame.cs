/*
 * Map menu frame that fires a tutorial event and may schedule a review prompt when shown, and
 * refreshes two badges when focused: one counts affordable shop and venue upgrades, the other
 * unclaimed achievements. The upgrade count is asynchronous. ShowAvailableShopUpgrades starts one
 * JSON load, that load's callback starts a second, and the second callback counts and animates the
 * badge, with loader and loadRoutine shared across the chain. Each button handler hides this
 * frame, opens another frame through PPFrameManager and turns on the blur background found by tag.
 */
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLoader;
using TalnoRa.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.UI
{
    public class MapFrame : MovingFrame
    {
        public GameObject upgradesNotif;
        public Text upgradesNotifText;

        public GameObject achvNotif;
        public Text achvNotifText;

        public AchievementsList achievementsList;

        ShopUpgradeLoader loader;
        Coroutine loadRoutine;

        protected override void DidShow()
        {
            base.DidShow();
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_SHOW_MAP_UI"));

            //show top reviews here
            if (Balance.CountDaysCompleted() % 25 == 0 && Balance.CountDaysCompleted() > PlayerData.Instance.LevelForKey("REVIEW_SHOWN_DAY") && (PlayerData.Instance.LevelForKey("GAME_ALREADY_RATED")==0))
            {
                // Runs about every 25 completed days. At day 50, with REVIEW_SHOWN_DAY stored as
                // 25 and GAME_ALREADY_RATED still 0, the review is scheduled. At day 49, or once
                // the stored day is 50, it is not.
                StartCoroutine(this.ShowReview());
            }
        }

        /// <summary>
        /// Waits one second after the map shows, then hides the frame one below the top before
        /// opening the review frame.
        /// </summary>
        IEnumerator ShowReview()
        {
            
            yield return new WaitForSeconds(1.0f);
            PPFrameManager.Instance.FrameFromTop(1).Hide(true);
            PPFrameManager.Instance.ShowReview();
        }

        public void DidPressUpgrades()
        {
            this.Hide(true);
            // Like the achievements handler, this one leaves the frame under the top visible. It
            // opens the shop on the Items category at index 0.
            PPFrameManager.Instance.ShowShop(ShopItemCategory.Items, 0);
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_BUTTON"));

            // The blur lookup runs on every press and expects an object tagged BlurBackground with
            // a BlurShaderPanel to be in the scene.
            GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
            BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);

        }

        public void DidPressStatistics()
        {
            this.Hide(true);
            PPFrameManager.Instance.FrameFromTop(1).Hide(true);
            PPFrameManager.Instance.ShowStats(0);

            GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
            BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);
        }

        public void DidPressAchievements()
        {
            this.Hide(true);
            PPFrameManager.Instance.ShowAchievements();

            GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
            BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);

        }

        public void DidPressSettings()
        {
            this.Hide(true);
            PPFrameManager.Instance.FrameFromTop(1).Hide(true);
            PPFrameManager.Instance.ShowOptions();

            GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
            BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);
        }

        public override void DidFocus()
        {
            base.DidFocus();
            ShowAvailableShopUpgrades();
            ShowUnclaimedAchievements();
        }

        void ShowAvailableShopUpgrades()
        {
            // Shop items load first, then venue items, then the count runs. All three steps share
            // this one loader, so a new focus stops the previous chain before replacing it.
            if (this.loadRoutine != null)
            {
                StopCoroutine(this.loadRoutine);
            }
            // A new loader on each focus, so items loaded on an earlier focus are not carried into
            // this count.
            this.loader = new ShopUpgradeLoader();
            // The badge stays hidden until the count finishes.
            this.upgradesNotif.SetActive(false);
            this.loadRoutine = StartCoroutine(this.loader.LoadJSON("JSON/ShopItems", this.CountAvailableVenueUpgrades));
        }

        void CountAvailableVenueUpgrades()
        {
            // Replaces loadRoutine, so a later refocus stops this second load rather than the
            // first one, which has already finished.
            this.loadRoutine = StartCoroutine(this.loader.LoadJSON("JSON/VenueItems", this.DidLoadUpgrades));
        }

        void DidLoadUpgrades()
        {
            // An item counts only when it is owned (level at least 1), below its max level, and
            // the player holds enough coins, rubies and sapphires for level + 1. For example,
            // level 2 of max 5 checks the level-3 prices, while level 0 or level 5 is never
            // counted.
            int count = 0;
            for (int i = 0; i < this.loader.Count; i++)
            {
                ShopUpgradeItemGroup group = this.loader.items[i];
                int level = 0;
                // A group's descriptor is checked only for Group entries, but the children are
                // checked whatever the group type.
                if (group.type == ShopUpgradeItemGroup.ShopUpgradeType.Group)
                {
                    ShopUpgradeItem parent = group.descriptor;
                    level = PlayerData.Instance.LevelForKey(parent.key);
                    if (parent.maxLevel > level && level > 0 && PlayerData.Instance.CurrentCoins >= parent.UpgradePriceForLevel(level + 1) &&
                        PlayerData.Instance.CurrentRubies >= parent.UpgradeRubiesForLevel(level + 1) &&
                        PlayerData.Instance.CurrentSapphires >= parent.UpgradeSapphiresForLevel(level + 1))
                    {
                        count++;
                    }
                }

                foreach (ShopUpgradeItem item in group.children)
                {
                    level = PlayerData.Instance.LevelForKey(item.key);
                    if (item.maxLevel > level && level > 0 && PlayerData.Instance.CurrentCoins >= item.UpgradePriceForLevel(level + 1) &&
                        PlayerData.Instance.CurrentRubies >= item.UpgradeRubiesForLevel(level + 1) &&
                        PlayerData.Instance.CurrentSapphires >= item.UpgradeSapphiresForLevel(level + 1))
                    {
                        count++;
                    }
                }
            }

            if (count == 0)
            {
                this.upgradesNotif.SetActive(false);
            }
            else {
                this.upgradesNotif.SetActive(true);
                this.upgradesNotifText.text = count + string.Empty;
                // The pop animation restarts on every focus that finds a positive count.
                StartCoroutine(this.AnimateUpgradeNotif(count));
            }
        }

        /// <summary>
        /// Scales the badge up from 0 past full size and back down. Progress rises until it reaches
        /// 0.4, so the scale peaks near 0.4 / 0.3, about 1.33. It then falls until progress is at
        /// or below 0.3, ending at about 1.0, short by at most one frame's step.
        /// </summary>
        IEnumerator AnimateUpgradeNotif(int numberDisplayed)
        {
            float length = 0.3f;
            float extra = 0.1f;
            float progress = 0.0f;
            while (progress < (length + extra))
            {
                progress += Time.deltaTime;
                this.upgradesNotif.transform.localScale = new Vector3(progress / length, progress / length, 1.0f);
                yield return null;
            }

            while (progress > length)
            {
                progress -= Time.deltaTime;
                this.upgradesNotif.transform.localScale = new Vector3(progress / length, progress / length, 1.0f);
                yield return null;
            }
        }

        void ShowUnclaimedAchievements()
        {

            // The achievement count is synchronous, unlike the upgrade count, so this badge
            // updates in the same frame as the focus.
            int count = this.achievementsList.CountUnclaimedAchievements();
            if (count == 0)
            {
                this.achvNotif.SetActive(false);
            }
            else {
                this.achvNotif.SetActive(true);
                this.achvNotifText.text = count + string.Empty;
            }
        }


        public void DidPressFacebook()
        {
            this.Hide(true);
            PPFrameManager.Instance.FrameFromTop(1).Hide(true);
            // Same sequence as statistics and settings: hide this frame and the one beneath it,
            // open the target, then blur.
            PPFrameManager.Instance.ShowFacebook();

            GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
            BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
            blur.ShowBlur(true);
        }
    }
}
