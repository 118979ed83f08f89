using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;
using TalnoRa;
using TalnoRa.UI;
using TalnoRa.Constants;

/// <summary>
/// Frame that holds the statistics panel.
/// </summary>
public class StatsFrame : ScalingFrame {
    public StatsPanel statsPanel;
    private bool hideGnomeBackground;

    public void DidPressDone() {
        hideGnomeBackground = true;
        // The frame below, if any (none under the evaluation screen), is shown again and the blur
        // removed before the tutorial hears that stats was closed.
        PPFrameManager.Instance.HideCurrent(true);
        if (PPFrameManager.Instance.FrameFromTop(1) != null)
            PPFrameManager.Instance.FrameFromTop(1).Show(true);

        BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);

        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_STATS_BACK"));

    }

    public void SetVenueShown(int index) {
        statsPanel.SetVenueOnDropdown(index);
    }

    protected override void DidShow()
    {
        base.DidShow();
        statsPanel.FinishedShowing();
    }
}
