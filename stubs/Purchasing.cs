// Stands in for Unity IAP (UnityEngine.Purchasing), trimmed to the shape the game uses. There is
// no store: initialisation succeeds at once with the configured products, no price is known
// (localizedPriceString is empty), and every purchase answers unpaid (PaymentDeclined) unless a
// test has turned on TestStore.PurchasesPayForTests.

using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The stand-in store's one switch. Only a test's own call may set it: when on, a purchase of
    /// a known product is paid and handed to the listener's ProcessPurchase.
    /// </summary>
    public static class TestStore
    {
        public static bool PurchasesPayForTests;
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        // The stand-in knows no price.
        public string localizedPriceString
        {
            get { return string.Empty; }
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();

        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id)
        {
            Product product;
            byId.TryGetValue(id, out product);
            return product;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Product product = new Product();
            product.definition.id = id;
            products.byId[id] = product;
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController { listener = listener, products = builder.products }, null);
        }

        private class StoreController : IStoreController
        {
            internal IStoreListener listener;

            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                else if (TestStore.PurchasesPayForTests)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
