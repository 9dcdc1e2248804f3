using System;
using Belsavel.Currency;
using Belsavel.Shop;

namespace Belsavel.CurrencyShop
{
    /// <summary>An offer of the currency shop: what it costs, what it gives, and buying it.</summary>
    public interface ICurrencyShopItem
    {
        string Name { get; }
        int Price { get; }
        string PriceString { get; }
        int RewardAmount { get; }
        CurrencyManager.CurrencyType RewardType { get; }
        int ItemId { get; }
        int Discount { get; }
        string ProductId { get; }
        StoreProductType ProductType { get; }
        string Image { get; }
        StoreProductBannerType BannerType { get; }

        void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback);
    }
}
