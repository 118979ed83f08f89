using UnityEngine;
using Lanretor.UI;

public class TexturedProgressPoint : ProgressPoint {

	[SerializeField]
	RectTransform background;

	[SerializeField]
	protected Vector2 texStart;
	
	[SerializeField]
	protected Vector2 texEnd;

	[SerializeField]
	protected Vector2 offset;

	public override void SetProgress(float progress)
	{
		base.SetProgress(progress);

		// The background slides from texStart at progress 0 to texEnd at 1, and Lerp clamps
		// outside that range.
		Vector2 pos = Vector2.Lerp(texStart, texEnd, progress);
		pos += offset;

		background.anchoredPosition = pos;
	}
}
