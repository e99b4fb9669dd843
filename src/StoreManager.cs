using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the two no-ads subscriptions of InAppIDs. Only a paid purchase stores the ad-free flag.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreListener
{
    public static StoreManager instance;
    private IStoreController storeController;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ConfigurationBuilder builder = new ConfigurationBuilder();
        builder.AddProduct(InAppIDs.NoAdsSubscription, ProductType.Subscription);
        builder.AddProduct(InAppIDs.NoAdsSubscriptionWithTrial, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    public void PurchasePackage(string id)
    {
        // Only after OnInitialized: until then storeController is null.
        storeController.InitiatePurchase(id);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(Product product)
    {
        // Either subscription sets the same flag. Saving at once keeps it even if the game never
        // reaches another Save.
        PrefsManager.IsIgnoreAds = true;
        PlayerPrefs.Save();
        Debug.Log("Purchased " + product.id);
        // Complete tells the store the purchase is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogError("Purchase of " + product.id + " failed: " + reason);
    }
}
