// Stand-in for Unity IAP's product catalog (ProductCatalog, ProductCatalogItem, StoreID): read from Resources/IAPProductCatalog.json.
/* Plain form: {"products": [{"id": "...", "type": "NonConsumable", "price": 4.99, "storeIDs": [{"store": "GooglePlay", "id": "..."}]}]}
   type is a ProductType name; price (USD) is what the store lists the product at; storeIDs may be left out. */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class StoreID
    {
        public string store;
        public string id;
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        internal decimal price;
        public ICollection<StoreID> allStoreIDs { get; } = new List<StoreID>();
    }

    public class ProductCatalog
    {
        readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allValidProducts => products.FindAll(p => !string.IsNullOrEmpty(p.id));

        // no catalog file: an empty catalog
        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            var asset = Resources.Load<TextAsset>("IAPProductCatalog");
            if (asset == null) return catalog;
            using var doc = JsonDocument.Parse(asset.text);
            foreach (var e in doc.RootElement.GetProperty("products").EnumerateArray())
            {
                var item = new ProductCatalogItem
                {
                    id = e.GetProperty("id").GetString(),
                    type = Enum.Parse<ProductType>(e.GetProperty("type").GetString()),
                    price = e.GetProperty("price").GetDecimal(),
                };
                if (e.TryGetProperty("storeIDs", out var ids))
                    foreach (var s in ids.EnumerateArray())
                        item.allStoreIDs.Add(new StoreID { store = s.GetProperty("store").GetString(), id = s.GetProperty("id").GetString() });
                catalog.products.Add(item);
            }
            return catalog;
        }
    }
}
