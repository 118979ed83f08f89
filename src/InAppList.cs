/*
 * Exposes the serialized coin, gem and offer purchase lists as arrays.
 */
using UnityEngine;

public class InAppList : ScriptableObject {

	[SerializeField] private InAppData[]	inAppCoinsList;
	[SerializeField] private InAppData[]	inAppGemsList;
	[SerializeField] private OffersData[]	offersList;

	public InAppData[] GetInAppCoins() {
		// Returns the stored array itself, so edits by a caller change this asset's list.
		return inAppCoinsList;
	}
	
	public InAppData[] GetInAppGems() {
		return inAppGemsList;
	}

	public OffersData[] GetOffers() {
		return offersList;
	}
}
