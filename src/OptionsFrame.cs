/*
 * Options screen frame. Done and Main Menu save settings first. Done, Reset, Support and Tutorial
 * close this frame and re-show the frame below it, and only Done also removes the blur that the
 * map turned on. Main Menu loads the MainMenu scene and hides every frame.
 */
using TalnoRa.UI;
using UnityEngine;
public class OptionsFrame : ScalingFrame
{
    public void DidPressDone()
    {
        PlayerManager.Instance.SaveSettings();
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);

        GameObject background = GameObject.FindGameObjectWithTag("BlurBackground");
        BlurShaderPanel blur = background.GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);
    }

    public void DidPressReset()
    {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
    }

    public void DidPressSupport()
    {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
    }

    public void DidPressTutorial()
    {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
    }

    public void DidPressMainMenu()
    {
        PlayerManager.Instance.SaveSettings();
        PPFrameManager.Instance.NavigateToScene("MainMenu");
        PPFrameManager.Instance.HideAll(true);
    }
}
