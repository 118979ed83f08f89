// Stand-in for UnityEngine.Time, Application, Debug and Input: simulated frame time, console logging, host-fed pointer and keys.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		/// <summary>
		/// realtimeSinceStartup only grows by the simulated dt here, where Unity reads the real
		/// clock.
		/// </summary>
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Clear()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "headless-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { Engine.Quit(); }

		/// <summary>
		/// Only prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void Log(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
	}

	public enum LogType
	{
		Exception = 4
	}

	public static class Debug
	{
		/// <summary>
		/// Log, LogWarning and LogError only print; Unity also raises logMessageReceived for them,
		/// which here only LogException does.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }

		public static void LogException(Exception exception)
		{
			List<string> lines = new List<string> { exception.GetType().Name + ": " + exception.Message };
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
			{
				if (line.Trim().Length > 0 && !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
					lines.Add(line.TrimEnd());
			}
			Console.WriteLine(string.Join(Environment.NewLine, lines));
			Application.Log(lines[0], exception.StackTrace, LogType.Exception);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Always 0 and an empty array here; Unity reports the current touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void Press(Vector3 position, bool pressed)
		{
			mouse = position;
			held = pressed;
		}

		internal static void BeginFrame()
		{
			keys = keysNext;
			keysNext = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			keys.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			held = false;
			keysNext.Clear();
			mouse = Vector3.zero;
		}
	}
}
