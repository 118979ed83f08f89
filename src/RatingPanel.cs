/*
 * Shows a row of star images whose fill amounts display a rating. SetRating fills one star at
 * once, while AnimateRating runs a coroutine that fills each full star in turn, then the partial
 * star, and then notifies ratingDelegate. currentValues mirrors the last final fill of each star
 * and is sized in Awake, so Awake must run before SetRating or Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TalnoRa.Constants;

public class RatingPanel : MonoBehaviour
{
    /// <summary>
    /// Receives DidFinishAnimatedRating once RatingAnimations finishes; when null, no one is told.
    /// </summary>
    public IRateable ratingDelegate;

    [SerializeField]
    private Image background;
    [SerializeField]
    protected Image[] ratings;
    /// <summary>
    /// Parallel to ratings; AnimateItem writes the end value here only when its animation
    /// completes.
    /// </summary>
    protected float[] currentValues;

    protected virtual void Awake()
    {
        currentValues = new float[ratings.Length];
    }

    /// <summary>
    /// An out-of-range ratingLevel is ignored; for example, SetRating(0.5f, 2) with five stars
    /// half-fills the third star.
    /// </summary>
    public virtual void SetRating(float progress, int ratingLevel)
    {
        if (ratingLevel >= 0 && ratingLevel < ratings.Length)
        {
            currentValues[ratingLevel] = progress;
            ratings[ratingLevel].fillAmount = currentValues[ratingLevel];
        }
    }

    public virtual void AnimateRating(float progress, int ratingLevel, float durationPerStar)
    {
        StartCoroutine(RatingAnimations(progress, ratingLevel, durationPerStar));
    }

    /// <summary>
    /// ratingLevel counts full stars. With progress 0.4 and ratingLevel 2, stars 0 and 1 fill from
    /// 0 to 1 one after the other, then star 2 fills to 0.4, taking three times durationPerStar in
    /// all.
    /// </summary>
    public IEnumerator RatingAnimations(float progress, int ratingLevel, float durationPerStar)
    {
        for (int i = 0; i < ratingLevel; i++)
        {    
            yield return StartCoroutine(AnimateItem(i, 0.0f, 1.0f, durationPerStar));
        }
     
        if (progress > 0.0f && ratingLevel < ratings.Length)
        {
            // The partly filled star follows the full ones.
            yield return StartCoroutine(AnimateItem(ratingLevel, 0.0f, progress, durationPerStar));
        }

        if (ratingDelegate != null)
        {
            ratingDelegate.DidFinishAnimatedRating(this, ratingLevel, progress);
        }
    }
        
    /// <summary>
    /// Each frame sets the fill from elapsed time, then yields, then adds deltaTime. With duration
    /// 0.5, after 0.25 seconds the fill is halfway between start and end. A zero duration skips the
    /// loop and snaps straight to endProgress.
    /// </summary>
    public IEnumerator AnimateItem(int index, float startProgress, float endProgress, float duration)
    {
        float timeLapsed = 0;
        float progress = 0;

        float durationMult = 1.0f / duration;

        while(timeLapsed < duration)
        {
            progress = Mathf.Clamp(timeLapsed * durationMult, 0, 1);

            float currentRating = Mathf.Lerp(startProgress, endProgress, progress);
            ratings[index].fillAmount = currentRating;

            yield return null;

            timeLapsed += Time.deltaTime;
        }

        currentValues[index] = endProgress;
        ratings[index].fillAmount = endProgress;
    }

    /// <summary>
    /// Clears the displayed fills and the stored values together so they stay in step.
    /// </summary>
    public virtual void Reset()
    {
        for (int i = 0; i < ratings.Length; i++)
        {
            ratings[i].fillAmount = 0;
            currentValues[i] = 0;
        }
    }

    /// <summary>
    /// Out-of-range levels are ignored, as in SetRating.
    /// </summary>
    public virtual void SetSprite(Sprite sprite, int ratingLevel)
    {
        if (ratingLevel >= 0 && ratingLevel < ratings.Length)
        {
            ratings[ratingLevel].sprite = sprite;
        }
    }
}
