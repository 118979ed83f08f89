/*
 * Offers screen: its back button clears the blur background and pops this frame, and LoadItems
 * passes straight through to offersPanel.
 */
using TalnoRa.UI;
using UnityEngine;

public class OffersFrame : ScalingFrame
{
    public OffersPanel offersPanel;

    public void DidPressBack()
    {
        BlurShaderPanel blur = GameObject.FindGameObjectWithTag("BlurBackground").GetComponent<BlurShaderPanel>();
        blur.HideBlur(true);
        PPFrameManager.Instance.HideCurrent(true);
    }

    public void LoadItems()
    {
        offersPanel.LoadItems();
    }

}
