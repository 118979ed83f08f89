using UnityEngine;

/// <summary>
/// A rating panel whose stars fill smoothly to each new value.
/// </summary>
public class AnimatedRatingPanel : RatingPanel
{
	public float animationDuration = 0.25f;

	public override void SetRating(float progress, int ratingLevel)
	{
		if (ratingLevel >= 0 && ratingLevel < ratings.Length && gameObject.activeInHierarchy)
		{
			StartCoroutine(AnimateItem(ratingLevel, currentValues[ratingLevel], progress, animationDuration));
		}
		else
		{
			base.SetRating(progress, ratingLevel);
		}
	}
}
