// Stand-in for Unity IAP's UnityEngine.Purchasing (a store that answers unpaid; only a test may mark a product bought).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The listener interface has only these two callbacks, unlike Unity IAP's, which also has
    /// ProcessPurchase and OnInitializeFailed.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule s_instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return s_instance;
        }
    }

    // Store-specific ids of a product, by store name.
    public class IDs : IEnumerable
    {
        private Dictionary<string, string> m_ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            m_ids[store] = id;
        }

        internal string Find(string store)
        {
            string id;
            return m_ids.TryGetValue(store, out id) ? id : null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_ids.GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private List<ProductDefinition> m_products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal List<ProductDefinition> products { get { return m_products; } }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The stand-in store is Google Play: its id is the product's store-specific id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = (storeIDs != null ? storeIDs.Find(GooglePlay.Name) : null) ?? id;
            m_products.Add(new ProductDefinition(id, storeSpecificId));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true in this stub, whereas in Unity IAP it depends on what the store reports for
        /// the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        // Bought only when a test has called StandIn.Store.MarkBought.
        public bool hasReceipt { get { return StandIn.Store.IsBought(definition.id); } }
        public string receipt { get { return hasReceipt ? StandIn.Store.Receipt(definition) : null; } }
    }

    public class ProductCollection
    {
        private List<Product> m_products = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                m_products.Add(new Product(definition));
            }
        }

        // The product with this id, or null.
        public Product WithID(string id)
        {
            return m_products.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        // Hands the listener, at once, a controller with the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener's OnInitialized runs inside this call, before Initialize returns, while
            // Unity IAP initializes asynchronously and calls back later.
            var controller = new StoreController(listener, new ProductCollection(builder.products));
            listener.OnInitialized(controller, controller);
        }
    }

    // The store's controller and extensions; every purchase is declined.
    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private IStoreListener m_listener;
        private ProductCollection m_products;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            m_listener = listener;
            m_products = products;
        }

        public ProductCollection products { get { return m_products; } }

        public void InitiatePurchase(Product product)
        {
            StandIn.Host.Write("Store: purchase of " + product.definition.id + " declined (unpaid)");
            m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return this is T ? (T)(object)this : default(T);
        }

        // Nothing to restore beyond what is already bought.
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) { callback(true); }
        }
    }
}

namespace StandIn
{
    // The purchasing stand-in's test hook.
    public static class Store
    {
        private static HashSet<string> s_bought = new HashSet<string>();

        // Only a test calls it: the product then has a receipt (before or after UnityPurchasing.Initialize).
        public static void MarkBought(string productId)
        {
            s_bought.Add(productId);
        }

        internal static bool IsBought(string productId)
        {
            return s_bought.Contains(productId);
        }

        internal static string Receipt(UnityEngine.Purchasing.ProductDefinition definition)
        {
            return "{\"Store\":\"" + UnityEngine.Purchasing.GooglePlay.Name + "\",\"TransactionID\":\"standin-"
                + definition.storeSpecificId + "\",\"Payload\":\"\"}";
        }

        // Nothing bought (Host.Reset calls it).
        internal static void ResetStandIn()
        {
            s_bought.Clear();
        }
    }
}
