// Stand-in for UnityEngine.SceneManagement: scenes are builders registered by the host (Engine.RegisterScene).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		string sceneName;
		int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		public string name { get { return sceneName ?? ""; } }
		public int buildIndex { get { return sceneName == null ? -1 : index; } }
	}

	public static class SceneManager
	{
		internal static Scene active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(Name(sceneBuildIndex)); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (Known(sceneName))
				Engine.LoadScene(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Known(sceneName))
				return null;
			AsyncOperation op = new AsyncOperation();
			Engine.Later(() =>
			{
				if (!op.allowSceneActivation)
				{
					op.progress = 0.9f;
					return false;
				}
				Engine.LoadScene(sceneName, mode);
				op.Done();
				return true;
			});
			return op;
		}

		static string Name(int index) { return index >= 0 && index < Engine.sceneNames.Count ? Engine.sceneNames[index] : "#" + index; }

		static bool Known(string sceneName)
		{
			if (sceneName != null && Engine.scenes.ContainsKey(sceneName))
				return true;
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		internal static void Loaded(Scene scene, LoadSceneMode mode)
		{
			if (sceneLoaded == null)
				return;
			foreach (Delegate d in sceneLoaded.GetInvocationList())
			{
				try
				{
					((UnityAction<Scene, LoadSceneMode>)d)(scene, mode);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		internal static void Clear()
		{
			active = new Scene();
			sceneLoaded = null;
		}
	}
}
