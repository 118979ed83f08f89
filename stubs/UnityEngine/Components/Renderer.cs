// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and ParticleSystemRenderer: they hold their values, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
		[System.NonSerialized] private Material instance;

		public Material material
		{
			get
			{
				if (instance == null || sharedMaterial != instance)
				{
					instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial = instance;
				}
				return instance;
			}
			set
			{
				sharedMaterial = value;
				instance = value;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
