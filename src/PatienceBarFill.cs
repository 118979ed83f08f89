/*
 * Shows patience with a filled UI image whose sprite follows the level and whose fill amount
 * follows the progress.
 */
using UnityEngine;
using System.Collections.Generic;

using Lanretor;
using Lanretor.AssetLoader;

using UnityEngine.UI;

public class PatienceBarFill : PatienceBarBase
{
	[SerializeField]
	private List<string> sprites;

	[SerializeField]
	private Image image;

	public override void ChangeLevel(int level)
	{
		base.ChangeLevel(level);

		// Levels are 1-based, so level 2 loads sprites[1]; a level outside the list keeps the
		// current sprite.
		int index = level - 1;
		if (index >= 0 && index < sprites.Count) {
			image.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(sprites[index], typeof(Sprite));
		}
	}

	public override void SetProgress(float percentage)
	{
		image.fillAmount = percentage;
	}
}
