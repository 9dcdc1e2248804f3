// Stand-in for the store (billing): lists the gem products of the game data at their prices and
// answers a purchase unpaid unless a test's own call set it paid. Not the real store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Store
{
    /// <summary>
    /// The store as the game sees it: ListProducts reads the products and their prices (cents)
    /// from the game data file CatalogueFile; Purchase fails unless SetPaid was called for the
    /// product first (one paid purchase per call).
    /// </summary>
    public class StoreStandIn
    {
        public class Listing
        {
            public string ProductId;
            public int Price;
            public string PriceString;
        }

        private static StoreStandIn s_instance = new StoreStandIn();

        public static StoreStandIn Instance
        {
            get { return s_instance; }
        }

        /// <summary>Starts over with a new store (nothing paid, nothing asked).</summary>
        public static void Reset()
        {
            s_instance = new StoreStandIn();
        }

        public string CatalogueFile = Path.Combine(AppContext.BaseDirectory, "Resources", "GameContext", "StoreProductManager.json");

        /// <summary>The product ids the game asked to buy, paid or not.</summary>
        public readonly List<string> PurchaseRequests = new List<string>();

        private readonly List<string> _paid = new List<string>();

        public List<Listing> ListProducts()
        {
            List<Listing> listings = new List<Listing>();
            if (!File.Exists(CatalogueFile))
            {
                return listings;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(CatalogueFile)))
            {
                JsonElement products;
                if (!document.RootElement.TryGetProperty("data", out products))
                {
                    return listings;
                }
                foreach (JsonProperty product in products.EnumerateObject())
                {
                    JsonElement price;
                    int cents = product.Value.TryGetProperty("price", out price) ? price.GetInt32() : 0;
                    listings.Add(new Listing
                    {
                        ProductId = product.Name,
                        Price = cents,
                        PriceString = (cents / 100m).ToString("$0.00", CultureInfo.InvariantCulture)
                    });
                }
            }
            return listings;
        }

        /// <summary>A test's call: the next purchase of the product is paid.</summary>
        public void SetPaid(string productId)
        {
            _paid.Add(productId);
        }

        public void Purchase(string productId, Action<string> onPaid, Action<string> onFailed)
        {
            PurchaseRequests.Add(productId);
            if (_paid.Remove(productId))
            {
                onPaid("receipt-" + productId + "-" + PurchaseRequests.Count);
                return;
            }
            onFailed("Payment was not completed");
        }
    }
}
