/*
 * Store screen shell. The chosen type sets the panel's title at once, items are loaded only in
 * DidShow and destroyed in DidHide, so they exist only while the frame is shown.
 */
using TalnoRa.UI;
using UnityEngine;
public class InAppFrame : ScalingFrame
{
    public InAppPanel inAppPanel;
    private string type;

    public void DidPressBack()
    {
        BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);
        PPFrameManager.Instance.HideCurrent(true);
    }
    public void SetInAppType(string type)
    {
        this.type = type;
        inAppPanel.UpdateText(type);
    }

    protected override void DidShow()
    {
        base.DidShow();


        // Runs after base.DidShow, which has already re-enabled input.
        inAppPanel.SetType(type);
    }
    protected override void DidHide()
    {
        base.DidHide();
        inAppPanel.ClearItems();
    }
}
