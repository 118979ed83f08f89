/*
 * Label for a map venue that shows its title and progress and handles boost and press actions.
 * SetProgressValues stores the old and new progress and shows the old value. OnLabelShow then
 * animates toward the new value over 0.5 s, and crossing 1 triggers the venue's sparks. The press
 * handlers act only while the current frame is MAPFRAME.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TalnoRa;

public class MapVenueLabel : MonoBehaviour
{

    public Text mapLabel;
    public Text mapLabelBoosted;
    public Text progressText;
    public GameObject progressStar;
    public Image progressFill;
    public Outline progressOutline;
    public Image boostIcon;
    public Text boostQtyText;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip boostSound;

    [HideInInspector]
    public MapVenue mapVenue;

    private float oldProgress;
    private float newProgress;

    public void SetText(string title)
    {
        mapLabel.text = title;
        mapLabelBoosted.text = title;
    }

    void Start()
    {

    }

    public void SetProgressValues(float oldProgress, float newProgress)
    {
        this.oldProgress = oldProgress;
        this.newProgress = newProgress;
        SetProgress(oldProgress);
    }

    public void SetProgress(float progress)
    {
        // At 1 or above, the star replaces the percent text and the fill switches to its completed
        // colors.
        if (progress >= 1)
        {
            progressStar.gameObject.SetActive(true);
            progressText.gameObject.SetActive(false);
            progressFill.color = new Color(0f, 0.59f, 1f);
            progressOutline.effectColor = new Color(0.56f, 1f, 1f);
            progressFill.fillAmount = progress;
        }
        else {
            progressStar.gameObject.SetActive(false);
            progressText.gameObject.SetActive(true);
            // The percent is truncated, e.g. 0.456 becomes 45 before the % sign.
            progressText.text = TalnoRa.Constants.Constants.FormattedCoins((int)(progress * 100)) + "%";
            progressFill.fillAmount = progress;
        }
    }

    public IEnumerator AnimateProgress(float oldProgress, float newProgress, float duration)
    {
        float currentTime = 0;
        // Progress runs linearly from old to new; the last step can overshoot the ratio, so the
        // final SetProgress snaps to newProgress.
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            SetProgress(oldProgress + ((newProgress - oldProgress) * (currentTime / duration)));
            yield return null;
        }
        SetProgress(newProgress);

        // Sparks play only when this run crosses 1; a run already at or above 1 does not repeat
        // them.
        if (oldProgress < 1.0f && newProgress >= 1.0f)
        {
            mapVenue.AnimateSparks();
        }
    }

    public void OnLabelShow()
    {
        StartCoroutine(AnimateProgress(oldProgress, newProgress, 0.5f));
    }

    public void OnPressBoost()
    {
        if (PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME")
        {
            // Hides the frame that FrameFromTop(1) returns, then opens the watch-ad frame for this
            // venue's index.
            PPFrameManager.Instance.FrameFromTop(1).Hide(true);
            PPFrameManager.Instance.ShowWatchAd(mapVenue.venueIndex);
        }
    }

    public void SetBoostQuantity(int boostCount) {
        boostQtyText.text = boostCount.ToString();
    }

    public void ShowBoostedAnimation() {
        mapVenue.VenueBoosted();
        audioSource.clip = boostSound;
        AudioManager.PlaySFX(audioSource);
    }

    public void DidPressLabel()
    {
        if (PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME")
        {
            mapVenue.DidPressVenue();
        }
    }
}
