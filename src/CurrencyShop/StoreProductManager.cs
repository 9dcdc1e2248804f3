using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Store;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// The store products: the ones of the game data (keyed by product id) that the store
    /// (billing) lists, at the store's prices; purchases go to the store.
    /// </summary>
    public class StoreProductManager : GameContextModel<ProtobufDictionary<string, StoreProduct>, StoreProductManager>
    {
        private IStoreProduct[] _products;

        /// <summary>Answers the listed products (asking the store again when refresh is set or nothing was listed yet); failure when the store lists none of them.</summary>
        public void RequestStoreProductList(Action<IStoreProduct[]> onSuccess, Action onFailure, bool refresh)
        {
            if (_products == null || refresh)
            {
                _products = ListProducts();
            }
            if (_products.Length == 0)
            {
                _products = null;
                onFailure();
                return;
            }
            onSuccess(_products);
        }

        /// <summary>Buys the product from the store; onPaid once it is paid, else onFailed with the store's message.</summary>
        public void PurchaseProduct(IStoreProduct product, Action onPaid, Action<string> onFailed)
        {
            StoreStandIn.Instance.Purchase(product.ProductId, delegate(string receipt)
            {
                onPaid();
            }, onFailed);
        }

        private IStoreProduct[] ListProducts()
        {
            List<IStoreProduct> products = new List<IStoreProduct>();
            foreach (StoreStandIn.Listing listing in StoreStandIn.Instance.ListProducts())
            {
                StoreProduct product;
                if (Data != null && Data.data != null && Data.data.TryGetValue(listing.ProductId, out product))
                {
                    product.Price = listing.Price;
                    product.PriceString = listing.PriceString;
                    products.Add(product);
                }
            }
            return products.ToArray();
        }
    }
}
