/*
 * Serializable rune configuration that becomes RuneData, with the price taken from the
 * UpgradeString price series at a given level.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class RuneDetail
{
	public string key;
	public string qualityKey;
	public int index;

	public AssetLocation draggableIcon;
	public AssetLocation runeIcon;
	public MultipleAssetLocation runeSprites;
	public UpgradeString price;
	public UpgradeString restockTime;
	public float patienceRefill;

	//Saved variables
	public Sprite currentSprite;
	public int currentPriceLevel;
	public GameObject prefab;

	public RuneDetail()
	{
		
	}

	public RuneData RuneDataIngame(Sprite runeSprite, int priceLevel)
	{
		float localPrice = price.GetFloatForLevel(priceLevel);


		RuneData localData = new RuneData (key, index, runeSprite, localPrice, patienceRefill);
		// This version attaches the effect prefab. RuneData() leaves effectPrefab null and uses
		// the saved sprite and price level instead of parameters.
		localData.effectPrefab = prefab;

		return localData;
	}

	public RuneData RuneData()
	{
		float localPrice = price.GetFloatForLevel(currentPriceLevel);
		
		return new RuneData (key, index, currentSprite, localPrice, patienceRefill);
	}
}
