/*
 * Holds a dispenser's key, tap sprites and asset references, and maps each FillLevel to an
 * AssetLocation in a Hashtable that the first AddSpriteLocationForFill call creates;
 * FillAssetLocation reads that map back.
 */
using System;
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;

[Serializable]
public class DispenserDetail
{
	[Serializable]
	public class DispenserFillValue
	{

		public FillLevel fillKey;
		public Sprite sprite;

		public DispenserFillValue()
		{

		}
	}
	
	public string key; //filler key
	public Sprite[] tapSprites; 
	private Hashtable fillSprites; 

	public DispenserAssets dispenserAssets;
	public TapAssets tapAssets;

	public DispenserDetail()
	{

	}

		public Sprite TapSpriteForIndex(int position)
		{
			return tapSprites [position];
		}

		public void AddSpriteLocationForFill(FillLevel level, AssetLocation location)
		{
			if (fillSprites == null) {
				fillSprites = new Hashtable ();
			}
			// Adding the same level again overwrites its earlier location.
			fillSprites [level] = location;
		}

		public AssetLocation FillAssetLocation(FillLevel level)
		{
			return fillSprites [level] as AssetLocation;
		}
}
