// Stand-in for the billing service behind Unity IAP on the phone (UnityPurchasing and Google Play billing): an account that owns nothing and whose payments are declined.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => new PlayStore(listener, builder.products);
    }

    // Answers come on later frames, as the store service's do. No purchase ever succeeds here.
    internal sealed class PlayStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        internal const string Name = "GooglePlay";
        const float Reply = 0.5f; // seconds (unscaled) the store takes to answer
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal PlayStore(IStoreListener listener, List<ProductDefinition> defs)
        {
            this.listener = listener;
            // the store lists the catalog's products (by their Google Play id) at the catalog's prices; others are unavailable
            var listed = new Dictionary<string, decimal>();
            foreach (var item in ProductCatalog.LoadDefaultCatalog().allValidProducts)
            {
                string sid = item.id;
                foreach (var s in item.allStoreIDs) if (s.store == Name) sid = s.id;
                listed[sid] = item.price;
            }
            products = new ProductCollection(defs.ConvertAll(d => listed.TryGetValue(d.storeSpecificId, out var price)
                ? new Product(d, new ProductMetadata("$" + price.ToString("0.00", CultureInfo.InvariantCulture), "USD", price)) { availableToPurchase = d.enabled }
                : new Product(d, new ProductMetadata("", "", 0))).ToArray());
            DeviceRunner.Later(Reply, () =>
            {
                if (Array.Exists(products.all, p => p.availableToPurchase)) listener.OnInitialized(this, this);
                else listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            });
        }

        public void InitiatePurchase(Product product, string payload)
        {
            var reason = product.availableToPurchase ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable;
            DeviceRunner.Later(Reply, () => listener.OnPurchaseFailed(product, reason));
        }

        public T GetExtension<T>() => (T)(object)this;

        public void RegisterPurchaseDeferredListener(Action<Product> callback) { } // nothing is bought, so nothing is ever deferred

        // the account owns nothing: the restore succeeds and hands back no purchase
        public void RestoreTransactions(Action<bool> callback) => DeviceRunner.Later(Reply, () => callback(true));
    }
}

// Imported by the game, which takes nothing from them.
namespace UnityEngine.Purchasing.Extension { internal static class NamespaceAnchor { } }
namespace UnityEngine.Purchasing.Security { internal static class NamespaceAnchor { } }
