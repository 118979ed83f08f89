/*
 * Rating prompt with three panels: the main question leads to a rate panel or a feedback panel.
 * Every exit goes through DidPressBack, which closes the frame, reshows FrameFromTop(1) and stores
 * the completed-day count under REVIEW_SHOWN_DAY.
 */
using UnityEngine;
using TalnoRa.UI;

public class ReviewFrame : ScalingFrame {
    public GameObject mainModal;
    public GameObject rateModal;
    public GameObject feedbackModal;

    void Start() {
        mainModal.SetActive(true);
        rateModal.SetActive(false);
        feedbackModal.SetActive(false);
    }

    public void DidPressBack() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.FrameFromTop(1).Show(true);
        PlayerData.Instance.SetKeyValue("REVIEW_SHOWN_DAY", Balance.CountDaysCompleted());
    }

    public void DidPressYes() {
        mainModal.SetActive(false);
        rateModal.SetActive(true);
    }

    public void DidPressNo() {
        mainModal.SetActive(false);
        feedbackModal.SetActive(true);
    }

    public void DidPressRate() {
        Application.OpenURL( "market://details?id=com.lanretor.talnora" );
        PlayerData.Instance.SetKeyValue("GAME_ALREADY_RATED", 1);
        DidPressBack();
    }

    public void DidPressFeedback() {
        string email = "feedback@game-studio.example";
        string subject = MyEscapeURL("Feedback for TalnoRa");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        DidPressBack();
    }

    /// <summary>
    /// EscapeURL turns spaces into '+', which a mailto link keeps as a literal plus, so they become
    /// %20: 'a b' gives 'a+b', then 'a%20b'.
    /// </summary>
    string MyEscapeURL (string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
