/*
 * Serializable record for one in-app purchase product: store ID, display name, type, image
 * location, price text, quantity and cost.
 */
using System;
using Lanretor.AssetLocation;

[Serializable]
public class InAppData
{
	public string productID;
	public int index;
	public string name;
	public InAppType type;
	public AssetLocation image = new AssetLocation ("ui/inapp", string.Empty);
	public string priceString;
	public int quantity;
	public InAppItemType itemType = InAppItemType.Regular;

	public float cost;
	
	public InAppData ()
	{
		
	}
}
