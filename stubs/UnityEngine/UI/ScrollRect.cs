// Stand-in for UnityEngine.UI.ScrollRect: moves its content's anchoredPosition on normalized-position sets; a drag's start stops it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		/// <summary>
		/// Never moves content here; Unity applies it each frame with inertia.
		/// </summary>
		public Vector2 velocity;

		private float Hidden(int axis)
		{
			RectTransform view = transform as RectTransform;
			float viewSize = view == null ? 0f : axis == 0 ? view.rect.width : view.rect.height;
			return (axis == 0 ? content.rect.width : content.rect.height) - viewSize;
		}

		public float horizontalNormalizedPosition
		{
			get
			{
				float hidden = content == null ? 0f : Hidden(0);
				return hidden > 0f ? -content.anchoredPosition.x / hidden : 0f;
			}
			set
			{
				if (content != null)
				{
					Vector2 p = content.anchoredPosition;
					p.x = -value * Math.Max(Hidden(0), 0f);
					content.anchoredPosition = p;
				}
			}
		}

		public float verticalNormalizedPosition
		{
			get
			{
				float hidden = content == null ? 0f : Hidden(1);
				return hidden > 0f ? 1f - content.anchoredPosition.y / hidden : 0f;
			}
			set
			{
				if (content != null)
				{
					Vector2 p = content.anchoredPosition;
					p.y = (1f - value) * Math.Max(Hidden(1), 0f);
					content.anchoredPosition = p;
				}
			}
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			velocity = Vector2.zero;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}
	}
}
