// Stand-in for the billing service, in the shape of Unity IAP (UnityEngine.Purchasing), with only
// what StoreManager calls. Nobody is charged: every purchase answers unpaid (PaymentDeclined),
// unless a test's own call has made the next one paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Subscription
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class Product
    {
        public string id;
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal List<string> products = new List<string>();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Makes the next purchase paid; only tests call it.</summary>
        internal static bool payNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new Store { listener = listener, products = builder.products });
        }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public List<string> products;

            public void InitiatePurchase(string productId)
            {
                Product product = new Product { id = productId };
                bool paid = payNext;
                payNext = false;
                if (!products.Contains(productId))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (paid)
                {
                    listener.ProcessPurchase(product);
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
