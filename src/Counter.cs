/*
 * Skins the counter for the player's COUNTER_LEVEL. AssetsToLoad picks that level's asset set and
 * returns its bundle name. Load then gives every field the counter-top sprite and sets the four
 * corner sprites. AssetsToLoad must run before Load, because it is the only place currentAsset is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.AssetLoader;

public class Counter : MonoBehaviour, IFrameLoad {

	[SerializeField] private SpriteRenderer[] fields;
	[SerializeField] private SpriteRenderer leftTop;
	[SerializeField] private SpriteRenderer rightTop;
	[SerializeField] private SpriteRenderer leftBot;
	[SerializeField] private SpriteRenderer rightBot;

	[SerializeField] private CounterAssets counterAssets;
	/// <summary>
	/// Set only by AssetsToLoad; LoadCounterAsset reads its sprite keys.
	/// </summary>
	private CounterAsset currentAsset;

	public void Load()
	{
		foreach(SpriteRenderer sprite in fields)
		{
			// Order -80 draws the fields behind renderers with a higher sorting order.
			sprite.sortingOrder = -80;
		}

		LoadCounterAsset();
	}

	private void LoadCounterAsset()
	{
		// One sprite is looked up and shared by all fields.
		Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.counterTop, typeof(Sprite));
		foreach(SpriteRenderer field in fields)
		{
			field.sprite = sprite;
		}

		leftTop.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.leftTop, typeof(Sprite));
		leftBot.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.leftBot, typeof(Sprite));
		rightTop.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.rightTop, typeof(Sprite));
		rightBot.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.rightBot, typeof(Sprite));
	
	}

	public List<string> AssetsToLoad()
	{
		List<string> assets = new List<string>();

		int currentLevel = PlayerData.Instance.LevelForKey("COUNTER_LEVEL");
		currentAsset = counterAssets.CounterAssetForLevel(currentLevel);
		assets.Add(currentAsset.assetBundleName);
		return assets;
	}
}
