// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image, Outline and GridLayoutGroup: they hold their values, nothing is drawn or laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		[SerializeField] private Material m_Material;
		[System.NonSerialized] private Material fallback;

		public virtual Material material
		{
			get
			{
				if (m_Material != null)
				{
					return m_Material;
				}
				if (fallback == null)
				{
					fallback = new Material();
				}
				return fallback;
			}
			set { m_Material = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>
		/// Sets the color's alpha at once and ignores the duration, unlike Unity, which fades the
		/// canvas renderer over time and leaves color unchanged.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			color.a = alpha;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		public void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (sprite != null && rt != null && sprite.rect.width > 0f)
			{
				rt.sizeDelta = sprite.rect.size;
			}
		}
	}

	public class Outline : UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;
	}
}
