using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// An AssetPlacer that puts its materials on particle renderers.
	/// </summary>
	public class ParticleAssetPlacer : AssetPlacer
	{
		[SerializeField]
		private List<ParticleSystemRenderer> particleRenderers = new List<ParticleSystemRenderer>();

		protected override void Place(int index, string assetName)
		{
			particleRenderers[index].material = AssetLoader.Instance.ObjectForKey<Material>(assetName);
		}
	}
}
