/*
 * Serializable record for one offer, like InAppData but without price text or item type.
 */
using System;
using Lanretor.AssetLocation;

[Serializable]
public class OffersData
{	
	public string productID;
	public int index;
	public string name;
	public InAppType type;
	public AssetLocation image = new AssetLocation("ui/inapp", string.Empty);
	public int quantity;
	public float cost;
	
	public OffersData()
	{
		
	}
}
