/*
 * Hosts the achievements panel: once the frame is shown it tells the panel to build its list, and
 * the Done handler closes the frame, fades out the blur backdrop and fires a tutorial event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using TalnoRa;
using TalnoRa.UI;

public class AchievementsFrame : ScalingFrame
{
    [SerializeField]
    private AchievementsPanel achievementsPanel;

    public void DidPressDone()
    {
        PPFrameManager.Instance.HideCurrent(true);
        BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_ACHIEVE_BACK"));
    }


    protected override void DidShow()
    {
        base.DidShow();

        achievementsPanel.FinishedShowing();
    }
    public void ShowGameCenter() {
		Social.ShowAchievementsUI();
	}
}
