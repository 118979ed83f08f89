// Stand-in for UnityEngine.Animator: a view names, per bool parameter, the children its clip shows and the method its clip's event calls, and the clip of the state it enters when enabled; nothing else animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : MonoBehaviour
	{
		[Serializable]
		public class Clip
		{
			public string parameter;
			public string[] shows;
			public string method;
			public float time;
		}

		public Clip enter;
		public Clip[] clips;
		private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		void OnEnable()
		{
			Play(enter);
		}

		public void SetBool(string name, bool value)
		{
			bool was;
			if (!isActiveAndEnabled || (parameters.TryGetValue(name, out was) && was == value))
				return;
			parameters[name] = value;
			foreach (Clip clip in Array.FindAll(clips, c => c.parameter == name))
			{
				foreach (string child in clip.shows)
					transform.Find(child).gameObject.SetActive(value);
				if (value)
					Play(clip);
			}
		}

		void Play(Clip clip)
		{
			float at = Time.time + clip.time;
			Engine.Later(() =>
			{
				if (Time.time < at)
					return false;
				if (isActiveAndEnabled && (clip == enter || parameters[clip.parameter]))
				{
					foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
						Engine.Send(b, clip.method);
				}
				return true;
			});
		}
	}
}
