/*
 * Start registers every paid pack of InAppList as a consumable and initializes Unity IAP with this
 * object as listener. Once OnInitialized has stored the controller and the local price strings,
 * PurchaseInApp can start a purchase. ProcessPurchase looks the product up in the coin list, then
 * the gem list, and passes its type and quantity on.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using Inutil;

/// <summary>
/// The in-app store: sells the InAppList packs through Unity IAP; a bought pack goes to
/// ShowPurchaseSuccess (which grants it), a failure to ShowPurchaseError.
/// </summary>
public class Purchaser : Singleton<Purchaser>, IStoreListener
{
	[SerializeField] private InAppList inAppList;

	public Hashtable updatedPrices = new Hashtable();

	private IStoreController storeController;

	void Awake()
	{
		// Instance returns the cached or first-found Purchaser; a copy that is not that one
		// destroys its game object.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		if (storeController == null)
		{
			InitializePurchasing();
		}
	}

	void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		AddProducts(builder, inAppList.GetInAppCoins());
		AddProducts(builder, inAppList.GetInAppGems());
		UnityPurchasing.Initialize(this, builder);
	}

	void AddProducts(ConfigurationBuilder builder, InAppData[] list)
	{
		foreach (InAppData data in list)
		{
			// The two free entries are kept out of the store catalogue.
			if (data.productID != "coins_free" && data.productID != "gems_free")
			{
				builder.AddProduct(data.productID, ProductType.Consumable);
			}
		}
	}

	InAppData InAppForProductID(string productId)
	{
		foreach (InAppData data in inAppList.GetInAppCoins())
		{
			if (data.productID == productId)
			{
				return data;
			}
		}
		foreach (InAppData data in inAppList.GetInAppGems())
		{
			if (data.productID == productId)
			{
				return data;
			}
		}
		return null;
	}

	public void PurchaseInApp(string productId)
	{
		if (storeController == null)
		{
			PPFrameManager.Instance.ShowPurchaseError("The store is not available.");
			return;
		}

		// Unknown ids and products the store marks unavailable both lead to the same error.
		Product product = storeController.products.WithID(productId);
		if (product != null && product.availableToPurchase)
		{
			storeController.InitiatePurchase(product);
		}
		else
		{
			PPFrameManager.Instance.ShowPurchaseError("This item is not available.");
		}
	}

	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;

		// Prices are keyed by product id; a product with no localized price string gets no entry.
		foreach (Product product in controller.products.all)
		{
			if (!string.IsNullOrEmpty(product.metadata.localizedPriceString))
			{
				updatedPrices[product.definition.id] = product.metadata.localizedPriceString;
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("PURCHASER INIT FAILED: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string productId = args.purchasedProduct.definition.id;
		InAppData data = InAppForProductID(productId);
		if (data != null)
		{
			PPFrameManager.Instance.ShowPurchaseSuccess(productId, data.type, data.quantity);
		}
		else
		{
			PPFrameManager.Instance.ShowPurchaseError("Unknown product " + productId);
		}
		// Complete is returned for known and unknown products alike, so the store treats every
		// purchase as finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// The shown message is the failure reason's enum name.
		PPFrameManager.Instance.ShowPurchaseError(failureReason.ToString());
	}
	#endregion
}
