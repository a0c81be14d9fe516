using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Connects to the app store (Unity IAP) and holds the "remove ads" purchase.
/// The purchase is left pending (not consumed) at the store, which keeps its receipt across restarts,
/// until ConsumeDeleteRemoveAds gives it back.
/// </summary>
public class EinsteinPurchaseManager : MonoBehaviour, IStoreListener
{
	private static readonly string PRODUCT_ID_REMOVE_ADS = "remove_ads";

	private IStoreController storeController = null;
	private Product removeAdsProduct = null;
	private bool isAdsRemovedPurchased = false;

	// Start runs after EinsteinGameManager has initialized its managers.
	void Start()
	{
		AppStore androidStore = AppStore.GooglePlay;
		if (EinsteinDebugOptions.DEPLOY_STORE == AppStoreType.STORE_ANDROID_AMAZON)
		{
			androidStore = AppStore.AmazonAppStore;
		}

		StandardPurchasingModule module = StandardPurchasingModule.Instance(androidStore);
		module.useFakeStoreAlways = EinsteinDebugOptions.IsDebugForceFakeStoreAlways();

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
		builder.AddProduct(PRODUCT_ID_REMOVE_ADS, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		removeAdsProduct = controller.products.WithID(PRODUCT_ID_REMOVE_ADS);
		isAdsRemovedPurchased = removeAdsProduct.hasReceipt;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store initialization failed: " + error);
	}

	// Called every few frames by the ads manager.
	public bool IsAdsRemovedPurchased()
	{
		if (EinsteinDebugOptions.IsDebugForceAdsRemoved())
		{
			return true;
		}
		return isAdsRemovedPurchased;
	}

	public void BuyRemoveAds()
	{
		if (storeController == null)
		{
			Debug.Log("BuyRemoveAds - store not connected yet");
			return;
		}
		storeController.InitiatePurchase(removeAdsProduct);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		if (e.purchasedProduct.definition.id == PRODUCT_ID_REMOVE_ADS)
		{
			isAdsRemovedPurchased = true;
		}
		// Keep it unconsumed at the store: it stays bought until ConsumeDeleteRemoveAds.
		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
	}

	public void ConsumeDeleteRemoveAds()
	{
		if (storeController == null)
		{
			Debug.Log("ConsumeDeleteRemoveAds - store not connected yet");
			return;
		}
		storeController.ConfirmPendingPurchase(removeAdsProduct);
		isAdsRemovedPurchased = false;
	}
}
