// Stand-in for UnityEngine.Material and Shader: plain holders of a colour and named float values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		[SerializeField] private Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			floats = source.floats;
		}

		/// <summary>
		/// Values are only stored; unlike Unity's Material, this stub has no GetFloat to read them.
		/// </summary>
		public void SetFloat(string name, float value)
		{
			Dictionary<string, float> copy = floats == null ? new Dictionary<string, float>() : new Dictionary<string, float>(floats);
			copy[name] = value;
			floats = copy;
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
	}
}
