// Stand-in for UnityEngine.SceneManagement: scenes are builders registered by the host (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name { get { return sceneName ?? ""; } }
	}

	public static class SceneManager
	{
		internal static Scene active;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			if (Known(sceneName))
				Engine.LoadScene(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Known(sceneName))
				return null;
			AsyncOperation op = new AsyncOperation();
			Engine.Later(() =>
			{
				Engine.LoadScene(sceneName);
				return op.isDone = true;
			});
			return op;
		}

		static bool Known(string sceneName)
		{
			if (sceneName != null && Engine.scenes.ContainsKey(sceneName))
				return true;
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		internal static void Clear()
		{
			active = new Scene();
		}
	}
}
