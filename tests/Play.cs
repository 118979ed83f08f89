using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does, on a fresh save folder, and plays typed commands.
public static class Play
{
	// A test fails when the engine caught and printed an exception.
	static Play()
	{
		Application.logMessageReceived += (condition, stackTrace, type) => Assert.Fail(condition + Environment.NewLine + stackTrace);
	}

	public static void Boot(bool keepSave = false)
	{
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (!keepSave && Directory.Exists(dir))
			Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Boot");
		Engine.Run(8f);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Command(command);
	}

	public static GameObject Find(string path)
	{
		return Program.Find(path);
	}

	public static string Text(string path)
	{
		return Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}
}
