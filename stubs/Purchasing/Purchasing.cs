// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no payment behind it. It lists
// the products the game added (plain titles and prices made from the product id) and answers at
// once. A purchase is refused as unpaid (OnPurchaseFailed) unless a test has set
// UnityPurchasing.PayForTests; then it is paid and handed to ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum AndroidStore { GooglePlay }
    public enum FakeStoreUIMode { StandardUser }
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    /// <summary>No reason is named: the stand-in's refusal passes the default value.</summary>
    public enum PurchaseFailureReason { }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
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
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => instance;
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public AndroidStore androidStore => AndroidStore.GooglePlay;
    }

    /// <summary>A product's id in each store, as in <c>new IDs { { "id", "GooglePlay" } }</c>.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, string store) => byStore[store] = id;

        IEnumerator IEnumerable.GetEnumerator() => byStore.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly StandInStore store = new StandInStore();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() => store is T t ? t : default;

        /// <summary>The store-specific id is the GooglePlay one (the store the module names), else the id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs != null && storeIDs.byStore.TryGetValue("GooglePlay", out var s) ? s : id;
            store.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// When true, a purchase is paid and goes to ProcessPurchase; when false (the default), it
        /// is refused through OnPurchaseFailed. Only a test's own code sets it.
        /// </summary>
        public static bool PayForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => builder.store.Open(listener);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, string price)
        {
            localizedTitle = title;
            localizedPriceString = price;
        }

        public string localizedTitle { get; }
        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The title is the product id and the price is "price of " plus the store id, where
            // Unity IAP fills this metadata from the store's localized product data.
            metadata = new ProductMetadata(definition.id, "price of " + definition.storeSpecificId);
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here; in Unity IAP it depends on whether the store could offer the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    /// <summary>The stand-in store: controller, extension provider and store settings in one.</summary>
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        readonly List<Product> list = new List<Product>();
        IStoreListener listener;
        int transactions;

        internal void Add(ProductDefinition d) => list.Add(new Product(d));

        internal void Open(IStoreListener l)
        {
            listener = l;
            products = new ProductCollection(list.ToArray());
            if (list.Count == 0)
            {
                Debug.Log("[purchase] no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Debug.Log("[purchase] store ready: " + string.Join(", ", list.ConvertAll(p => p.definition.storeSpecificId)));
            // The listener is called at once, inside Initialize; Unity IAP initializes
            // asynchronously and calls back later.
            listener.OnInitialized(this, this);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            string id = product.definition.storeSpecificId;
            if (!UnityPurchasing.PayForTests)
            {
                Debug.Log("[purchase] " + id + " not paid");
                listener.OnPurchaseFailed(product, default);
                return;
            }
            transactions++;
            product.transactionID = "stand-in-" + transactions;
            product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + product.transactionID + "\"}";
            Debug.Log("[purchase] " + id + " paid");
            var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            // A Pending result is only logged here, whereas Unity IAP keeps such a purchase and
            // delivers it again until it is confirmed.
            Debug.Log("[purchase] " + id + " " + result);
        }

        public T GetExtension<T>() => this is T t ? t : default;

        /// <summary>
        /// The callback is ignored, so no deferred purchase is ever reported.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

        public void SetPublicKey(string key) { }
    }
}
