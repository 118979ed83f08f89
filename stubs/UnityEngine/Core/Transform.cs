// Stand-in for UnityEngine.Transform and RectTransform: a parent/child tree of local position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null)
					t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lr * Vector3.Scale(ls, p) + lp;
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>
		/// No check stops a Transform from becoming a child of its own descendant, which Unity
		/// refuses with an error.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT))
				return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool kept = root.go.keep;
			Attach(p);
			go.keep = p == null && kept;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.Sync(go);
		}

		internal void Attach(Transform p)
		{
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (!c.destroyed && c.go.name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// <summary>
		/// A root gives 0 here; Unity gives its index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentT != null)
			{
				List<Transform> list = parentT.children;
				list.Remove(this);
				list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
			}
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 pv = new Vector2(0.5f, 0.5f);
		internal Vector2 sd = new Vector2(100f, 100f);

		public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
		public Vector2 sizeDelta { get { return ScreenCanvas ? new Vector2(Screen.width, Screen.height) : sd; } set { sd = value; } }
		public Vector2 pivot { get { return pv; } set { pv = value; } }

		bool ScreenCanvas { get { return !(parentT is RectTransform) && GetComponent<Canvas>() != null; } }

		public Rect rect
		{
			get
			{
				Vector2 s = sizeDelta;
				return new Rect(-pv.x * s.x, -pv.y * s.y, s.x, s.y);
			}
		}

		/// <summary>
		/// Anchors are absent, so offsets act as Unity's would with both anchors at one point:
		/// offsetMin is anchoredPosition minus sizeDelta times pivot.
		/// </summary>
		public Vector2 offsetMin
		{
			get { return new Vector2(lp.x - sd.x * pv.x, lp.y - sd.y * pv.y); }
			set
			{
				Vector2 d = value - offsetMin;
				sd -= d;
				anchoredPosition += new Vector2(d.x * (1f - pv.x), d.y * (1f - pv.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return new Vector2(lp.x + sd.x * (1f - pv.x), lp.y + sd.y * (1f - pv.y)); }
			set
			{
				Vector2 d = value - offsetMax;
				sd += d;
				anchoredPosition += new Vector2(d.x * pv.x, d.y * pv.y);
			}
		}
	}
}
