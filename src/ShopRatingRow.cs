/*
 * A rating panel row that also shows a thumbnail sized to its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRatingRow : AnimatedRatingPanel {

	[SerializeField]
	Image thumbnail;

	public void SetThumbSprite(Sprite sprite)
	{
		thumbnail.sprite = sprite;
		thumbnail.SetNativeSize();
	}
}
