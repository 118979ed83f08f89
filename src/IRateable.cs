/// <summary>
/// Told when a rating panel has finished animating.
/// </summary>
public interface IRateable
{
	void DidFinishAnimatedRating(RatingPanel panel, int ratingLevel, float progress);
}
