// Stand-in for Unity IAP (UnityEngine.Purchasing): the types the game's billing code uses; the store behind them is PlayStore.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    /// <summary>
    /// Unity IAP's AppStore lists many stores, but this stub knows only GooglePlay.
    /// </summary>
    public enum AppStore { GooglePlay }
    public enum FakeStoreUIMode { Default, StandardUser }
    /// <summary>
    /// Unity IAP also has PurchaseProcessingResult.Pending, which this stub lacks.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }
    /// <summary>
    /// Unity IAP's PurchaseFailureReason has more values, such as UserCancelled, but this stub
    /// reports only these two.
    /// </summary>
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        void InitiatePurchase(Product product, string payload);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayStoreExtensions { void RestoreTransactions(Action<bool> callback); }

    public interface IMicrosoftConfiguration { bool useMockBillingSystem { get; set; } }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled = true)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; this.enabled = enabled;
        }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public bool enabled { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string currencyCode, decimal price)
        {
            localizedPriceString = priceString; isoCurrencyCode = currencyCode; localizedPrice = price;
        }
        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    // Public constructor (Unity's is internal) so that a test can hand the listener a purchase of its own.
    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt = null, string transactionID = null)
        {
            this.definition = definition; this.metadata = metadata; this.receipt = receipt; this.transactionID = transactionID;
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; }
        public string transactionID { get; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all => products;
        public Product WithID(string id) => Array.Find(products, p => p.definition.id == id) ?? Array.Find(products, p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    // A product's id in each store, keyed by store name.
    public class IDs
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
    }

    public class StandardPurchasingModule
    {
        /// <summary>
        /// This stub makes a new module on each call, while Unity IAP's Instance hands back one
        /// shared module.
        /// </summary>
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        public FakeStoreUIMode useFakeStoreUIMode { get; set; } // only Unity's editor store reads it
        public AppStore appStore => AppStore.GooglePlay; // the game is built for Android
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly MicrosoftConfiguration microsoft = new MicrosoftConfiguration();

        /// <summary>
        /// This stub ignores the module argument, while Unity IAP takes the store configurations
        /// from it.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        // per-store settings; the game asks only for the Microsoft store's
        public T Configure<T>() => (T)(object)microsoft;

        public void AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        public void AddProduct(string id, ProductType type, IDs storeIDs) =>
            products.Add(new ProductDefinition(id, storeIDs != null && storeIDs.byStore.TryGetValue(PlayStore.Name, out var s) ? s : id, type));

        sealed class MicrosoftConfiguration : IMicrosoftConfiguration { public bool useMockBillingSystem { get; set; } }
    }
}
