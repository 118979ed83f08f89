using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// An AssetPlacer that puts its sprites on UI images.
	/// </summary>
	public class ImageAssetPlacer : AssetPlacer
	{
		[SerializeField]
		private List<Image> images = new List<Image>();

		protected override void Place(int index, string assetName)
		{
			images[index].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(assetName);
		}
	}
}
