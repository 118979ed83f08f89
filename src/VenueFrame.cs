/*
 * Frame around the venue panel that routes its buttons through the frame manager. Shop, coins and
 * back close this frame and re-show the frame beneath it. Stats re-shows the frame beneath and
 * opens on top. Play hides everything, loads the game scene and reports the press to the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using Inutil.Mobile;
using TalnoRa;
using TalnoRa.UI;

public class VenueFrame : ScalingFrame {
    [SerializeField] private VenuePanel panel;

    protected override void WillShow()
    {
        base.WillShow();
        Interactable = false;
    }

    protected override void DidShow()
    {
        base.DidShow();
    }

    public void DidPressShop() {
        // Hides frames down to the map frame, then re-shows the frame under the top before opening
        // the shop on the shown venue.
        PPFrameManager.Instance.HideToIdentifier("MAPFRAME", true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
        PPFrameManager.Instance.ShowShop(ShopItemCategory.Venues, panel.GetShownVenue().index);
    }

    public void DidPressPlay() {
        // Input is cut before the scene change so no further press reaches the current frame.
        PPFrameManager.Instance.CurrentFrame.Interactable = false;
        PPFrameManager.Instance.HideAll(false);
        PPFrameManager.Instance.NavigateToScene("Game");

        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_VENUES_PLAY"));

    }

    public void DidPressCoins() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
        PPFrameManager.Instance.ShowInAppCoins();
    }

    public void DidPressStats(int index) {
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
        PPFrameManager.Instance.ShowStats(index);
    }

    public void DidPressBack() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);

        BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);
    }

    public override void DidFocus()
    {
        base.DidFocus();
    }

    public void SetVenue(int index) {
        panel.SetVenueShown(index);
    }
}
