// The scenes the game loads, as the engine stand-in builds them: each instantiates the views that scene holds.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Scene name to the resources built, in array order, for that scene; BlurBackground, listed
	/// under three scenes, gets a fresh copy in each.
	/// </summary>
	public static readonly Dictionary<string, string[]> Views = new Dictionary<string, string[]> {
		{ "Boot", new[] { "MainCamera", "EventManager", "BGMPlayer", "AudioManager", "PPFrameManager", "PlayerManager", "AssetLoader",
			"AdManager", "SocialManager", "PlayfabManager", "Purchaser", "GameCenterController", "SplashScreen" } },
		{ "MainMenu", new[] { "MainMenuLoader", "MainMenuPusher", "MainMenuObjects", "BlurBackground" } },
		{ "Comics", new[] { "ComicsPusher" } },
		{ "MapScene", new[] { "MapLoader", "MapCanvas", "BlurBackground", "MapCoinLayer", "MapManager", "MapPusher", "MapAdEventCaller" } },
		{ "Game", new[] { "ExpenseSpriter", "GameManager", "UpgradeManager", "CustomerArea", "GameFrameLoader", "BlurBackground" } },
	};

	public static void Register()
	{
		foreach (KeyValuePair<string, string[]> scene in Views) {
			// The closure keeps this array, so putting a new array into Views after Register
			// leaves the registered scene unchanged.
			string[] views = scene.Value;
			Engine.RegisterScene(scene.Key, () => {
				foreach (string view in views) {
					GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(view));
					// Resets the copy's name to the bare resource name, e.g. "GameManager",
					// whatever name Instantiate gave it.
					obj.name = view;
				}
			});
		}
	}
}
