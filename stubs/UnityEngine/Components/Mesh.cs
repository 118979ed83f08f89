// Stand-in for UnityEngine.Mesh and MeshFilter: plain arrays of vertex data, nothing is drawn.
namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_Uv = new Vector2[0];
		private int[] m_Triangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = (int[])value.Clone(); }
		}

		/// <summary>
		/// Does nothing, as there are no bounds, whereas Unity recomputes them from the vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}

		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.m_Vertices = m_Vertices;
			copy.m_Normals = m_Normals;
			copy.m_Uv = m_Uv;
			copy.m_Triangles = m_Triangles;
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[System.NonSerialized] private Mesh instance;

		public Mesh mesh
		{
			get
			{
				if (instance == null || sharedMesh != instance)
				{
					instance = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
					sharedMesh = instance;
				}
				return instance;
			}
			set
			{
				sharedMesh = value;
				instance = value;
			}
		}
	}
}
