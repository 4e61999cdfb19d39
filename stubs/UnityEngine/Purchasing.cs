// Stand-in for the engine's in-app purchasing package (UnityEngine.Purchasing); not the real store.
// Initialisation succeeds at once with the products the builder declared. Purchases answer unpaid:
// no money is taken and nothing is bought, unless a test itself sets UnityPurchasing.NextPurchasePays.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { } // the stand-in's initialisation never fails

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class ProductDefinition
    {
        public readonly string id, storeSpecificId;
        public readonly ProductType type;
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString, localizedTitle, localizedDescription, isoCurrencyCode;
        public ProductMetadata(string priceString, string title, string description, string currencyCode)
        { localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        /// <summary>
        /// Fixed at true, where Unity sets it from the store's answer.
        /// </summary>
        public readonly bool availableToPurchase = true;
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;
        public ProductCollection(List<Product> products) { _products = products; }
        public Product WithID(string id) => _products.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    /// <summary>Store ids by store name, written as <c>new IDs { { "storeId", GooglePlay.Name } }</c>.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> _ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, string store) => _ids.Add(new KeyValuePair<string, string>(store, id));
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        /// <summary>
        /// The module argument is ignored, and every call gives a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        /// <summary>Declares a product; its metadata is a placeholder made from its own id.</summary>
        public void AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            // Takes the first store id listed whatever its store name, where Unity picks the id
            // for the store in use.
            if (storeIDs != null) foreach (var pair in storeIDs) { storeId = pair.Value; break; }
            string title = id.Substring(id.LastIndexOf('.') + 1);
            products.Add(new Product(new ProductDefinition(id, storeId, type),
                new ProductMetadata("0.00", title, "Stand-in product " + id, "XXX")));
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Set only by a test's own call: the next purchase pays, then this resets to false.
        /// Nothing in the program sets it.</summary>
        public static bool NextPurchasePays = false;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new LocalStore(listener, new ProductCollection(new List<Product>(builder.products)));
            listener.OnInitialized(store, store);
        }

        private class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;
            public ProductCollection products { get; }
            public LocalStore(IStoreListener listener, ProductCollection products) { _listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                if (!NextPurchasePays) { _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                NextPurchasePays = false;
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>
            /// Only the Apple extension interface is served, on any platform; any other extension
            /// type gives null.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;

            // No store is asked and nothing was ever bought, so no restore took place: report false,
            // and no ProcessPurchase follows.
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}
