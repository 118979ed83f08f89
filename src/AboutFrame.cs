/*
 * Closes the frame on a double tap by comparing each tap time with the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa;
using Lanretor.UI;

public class AboutFrame : FadeInFrame
{
    // Inspector Assigned

    public ScrollRect scrollRect;

    private Coroutine lastRoutine;
    private float lastTapTime;
    private float doubleTapTime = 0.2f;

    // Methods

    protected override void WillShow()
    {
        base.WillShow();
    }

    protected override void DidShow()
    {
        base.DidShow();
    }

    protected override void DidHide()
    {
        base.DidHide();
    }

    public void DidTap()
    {
        // Two taps less than doubleTapTime (0.2 s) apart hide the frame; e.g. taps at 1.00 and
        // 1.15 give 1.15 < 1.20.
        if (Time.time < lastTapTime + doubleTapTime)
        {
            PPFrameManager.Instance.HideCurrent(true);
        }

        lastTapTime = Time.time;
    }
}
