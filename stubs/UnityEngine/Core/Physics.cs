// Stand-in for UnityEngine.Camera, Collider2D, BoxCollider2D, Collision2D and Physics2D: screen = world, point hit tests only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects.ToArray())
				{
					Camera c = g.tag == "MainCamera" && g.activeInHierarchy ? g.GetComponent<Camera>() : null;
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		/// <summary>
		/// World and screen points are the same here, where Unity projects through the camera;
		/// ScreenToWorldPoint also returns its input.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		/// <summary>
		/// Rotation is ignored here, while Unity's box turns with its Transform.
		/// </summary>
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			return Math.Abs(point.x - p.x - offset.x * s.x) <= Math.Abs(size.x * s.x) / 2f
				&& Math.Abs(point.y - p.y - offset.y * s.y) <= Math.Abs(size.y * s.y) / 2f;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D[] all = OverlapPointAll(point);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			List<Collider2D> hits = new List<Collider2D>();
			for (int i = Engine.colliders.Count - 1; i >= 0; i--)
			{
				Collider2D c = Engine.colliders[i];
				if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.OverlapPoint(point))
					hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
