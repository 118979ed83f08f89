/*
 * A confirmation frame that quits the application or resumes, pausing the game while it is shown.
 * On hide, the pause is lifted only when a GameManager exists and no PauseFrame is present, so an
 * open pause frame keeps the game paused.
 */
using UnityEngine;

public class ExitFrame : TalnoRa.UI.ScalingFrame {
    public void DidPressExit() {
        Application.Quit();
    }

    public void DidPressResume() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.CurrentFrame.shouldHide = true;
    }

    protected override void WillShow() {
        base.WillShow();

        if(FindObjectOfType(typeof(GameManager)) != null) {
            Inutil.Singleton<GameManager>.Instance.PauseGame(true);
        }
    }

    protected override void DidHide() {
        base.DidHide();
        if(FindObjectOfType(typeof(GameManager)) != null && FindObjectOfType(typeof(PauseFrame)) == null) {
            Inutil.Singleton<GameManager>.Instance.PauseGame(false);
        }
    }
}
