/*
 * Wraps a store product as a currency shop offer whose reward is gems. The listing's name, prices,
 * id, image and banner pass straight through. A purchase goes through StoreProductManager and adds
 * RewardAmount gems once the store reports the payment.
 */
using System;
using Belsavel.Currency;
using Belsavel.Shop;

namespace Belsavel.CurrencyShop
{
    /// <summary>A gem package bought with money through the store; once paid, its gems are added.</summary>
    public class FavorPackage : ICurrencyShopItem
    {
        private readonly IStoreProduct _product;

        public FavorPackage(IStoreProduct product)
        {
            // Each pass-through property reads this product when called, so a price the store sets
            // on it later shows up here.
            _product = product;
        }

        public string Name { get { return _product.Name; } }
        public int Price { get { return _product.Price; } }
        public string PriceString { get { return _product.PriceString; } }
        public int RewardAmount { get { return _product.RewardAmount; } }
        public CurrencyManager.CurrencyType RewardType { get { return CurrencyManager.CurrencyType.FAVORPOINTS; } }
        public int ItemId { get { return _product.ItemId; } }
        public int Discount { get { return _product.Discount; } }
        public string ProductId { get { return _product.ProductId; } }
        public StoreProductType ProductType { get { return StoreProductType.Bundle; } }
        public string Image { get { return _product.Image; } }
        public StoreProductBannerType BannerType { get { return _product.BannerType; } }

        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            // Store errors go straight to errorCallback; gems are added only in the paid delegate,
            // so a failed payment leaves currency unchanged.
            StoreProductManager.Instance.PurchaseProduct(_product, delegate
            {
                CurrencyManager.Instance.AddCurrency(RewardAmount, CurrencyManager.CurrencyType.FAVORPOINTS);
                // The success text is built when payment completes, "Bought " followed by the
                // product's Name.
                successCallback("Bought " + Name);
            }, errorCallback);
        }
    }
}
