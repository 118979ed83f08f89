/*
 * Shows the end-of-day evaluation screen. SetData fills the boxes, rows, level and day texts from
 * a DataTable and keeps the table. When showing starts, victory audio plays and then switches to a
 * loop. Once the frame is shown, ShowEmblems checks three daily-task flags in the kept table. It
 * awards an emblem for each completed task at half-second intervals and raises the bonus target,
 * which BonusCoinsAnimation counts up in the bonus row. SetData has to run before DidShow, because
 * ShowEmblems reads _data.
 */
using System.Collections;
using System.Collections.Generic;

using Lanretor.AssetLoader;

using UnityEngine;
using UnityEngine.UI;

public class EvalFrame : Lanretor.UI.FadeInFrame {
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text dayText;

    [SerializeField]
    private EvalDescriptionBox customerBox;
    [SerializeField]
    private EvalDescriptionBox cookedBox;

    [SerializeField]
    private EvalFrameRow earningsRow;
    [SerializeField]
    private EvalFrameRow tipsRow;
    [SerializeField]
    private EvalFrameRow bonusRow;
    [SerializeField]
    private EvalFrameRow boostRow;
    [SerializeField]
    private EvalFrameRow balanceRow;

    [SerializeField]
    private EmblemHandler emblemHandler;



    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip victoryAudio;

    [SerializeField]
    private AudioClip loopAudio;

    private DataTable _data;

    [SerializeField]
    private List<AssetPlacer> placers;

    private float bonusCoinsStart;
    private float bonusCoinsEnd;

    public void SetData(DataTable data) {
        _data = data;

        float mastery               = data.FloatForKey("LEVEL_MASTERY");
        float score                 = mastery * 5f;
        int count                   = (int)score;
        float remainder             = score - count;

        customerBox.SetValues(null, "Served", data.IntForKey("CUSTOMERS_HAPPY_KEY").ToString(), "Lost", data.IntForKey("CUSTOMERS_ANGRY_KEY").ToString());
        cookedBox.SetValues(null, "Served", data.IntForKey("GOODS_SOLD").ToString(), "Wasted", data.IntForKey("GOODS_WASTED").ToString());
        earningsRow.SetValues("Earnings", data.FloatForKey("EARNINGS_KEY").ToString(), null);
        tipsRow.SetValues("Tips", data.FloatForKey("TIPS_KEY").ToString(), null);

        // The bonus row starts from bonusCoinsStart rather than a table value; ShowEmblems counts
        // it up afterwards.
        bonusRow.SetValues("Bonus", bonusCoinsStart + string.Empty, null);
        boostRow.SetValues("Boost", data.FloatForKey("BOOST_KEY").ToString(), null);
        balanceRow.SetValues("Current Balance", data.FloatForKey("BALANCE_KEY").ToString(), null);

        levelText.text              = data.StringForKey("LEVEL_NAME_KEY");
        dayText.text                = "DAY " + PlayerData.Instance.GetDaysForCurrentVenue() + " COMPLETED";

        foreach(AssetPlacer placer in placers) {
            placer.ReplaceAssets(null);
        }
    }

    public IEnumerator ShowEmblems() {
        // index both selects each emblem's sound and counts completed tasks, so a value of 3 means
        // all three were done.
        int index = 0;

        if(_data.IntForKey("DAILY_TASK_1") == 1) {
            yield return new WaitForSeconds(.5f);
            emblemHandler.ShowEmblem("all_served", index++);
            // Each emblem raises the shared target by the per-emblem bonus. The count-up is
            // started without waiting, so several may run at once toward the same end value.
            bonusCoinsEnd += Inutil.Singleton<GameManager>.Instance.GetBonusPerEmblem();
            StartCoroutine(BonusCoinsAnimation(.5f));
        }

        if(_data.IntForKey("DAILY_TASK_2") == 1) {
            yield return new WaitForSeconds(.5f);
            emblemHandler.ShowEmblem("all_happy", index++);
            bonusCoinsEnd += Inutil.Singleton<GameManager>.Instance.GetBonusPerEmblem();
            StartCoroutine(BonusCoinsAnimation(.5f));
        }

        if(_data.IntForKey("DAILY_TASK_3") == 1) {
            yield return new WaitForSeconds(.5f);
            emblemHandler.ShowEmblem("no_wasted", index++);
            bonusCoinsEnd += Inutil.Singleton<GameManager>.Instance.GetBonusPerEmblem();
            StartCoroutine(BonusCoinsAnimation(.5f));
        }

        if(index == 3) {
            emblemHandler.AllTriggered();
        }
    }

    /// <summary>
    /// Each frame lerps bonusCoinsStart toward bonusCoinsEnd by a growing fraction. Because the
    /// start itself moves, at progress 0.5 half of the remaining gap closes in one step. It always
    /// finishes by snapping to the end value, and a non-positive duration snaps at once.
    /// </summary>
    IEnumerator BonusCoinsAnimation(float duration) {
        if(duration > 0) {
            float durationMult = 1.0f / duration;
            float elapsed = 0;
            while(elapsed < duration) {
                float progress = Mathf.Clamp(elapsed * durationMult, 0, 1);
                bonusCoinsStart = Mathf.Lerp(bonusCoinsStart, bonusCoinsEnd, progress);
                // Cast to int, so any fractional bonus is dropped in the display.
                bonusRow.value.text = (int)bonusCoinsStart + string.Empty;
                yield return null;
                elapsed+=Time.deltaTime;
            }
        }

        bonusCoinsStart = bonusCoinsEnd;
        bonusRow.value.text = (int)bonusCoinsStart + string.Empty;
    }

    public void DidPressContinue() {
        PPFrameManager.Instance.HideCurrent(true);
        Inutil.Singleton<GameManager>.Instance.PlayNextDay();
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_RESULT_CONTINUE"));
    }

    public void DidPressShop() {
        PPFrameManager.Instance.HideCurrent(true);
        PPFrameManager.Instance.NavigateToScene("MapScene");

        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_RESULT_SHOP"));
    }

    public void DidPressVenues() {

    }

    public void DidPressStats() {
        PPFrameManager.Instance.ShowStats(PlayerData.Instance.GetCurrentVenue());
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_RESULT_STATS"));
    }

    override protected void WillShow() {
        // The victory sound starts as the frame begins to appear, before the base show handling.
        StartCoroutine(PlayVictoryAudio());
        base.WillShow();
    }

    override protected void DidShow() {
        // Emblems begin only after the frame has finished showing.
        StartCoroutine(ShowEmblems());
        base.DidShow();
    }

    public IEnumerator PlayVictoryAudio() {
        audioSource.clip = victoryAudio;
        audioSource.loop = false;
        
        AudioManager.PlaySFX(audioSource);

        // Waits the length of the victory clip, then loops loopAudio on the same source.
        yield return new WaitForSeconds(audioSource.clip.length);

        audioSource.clip = loopAudio;
        audioSource.loop = true;

        audioSource.Play();
    }
}
