namespace Belsavel.CurrencyShop
{
    /// <summary>A product of the store (billing), priced by the store.</summary>
    public interface IStoreProduct
    {
        string ProductId { get; }
        string Name { get; }
        int Price { get; }
        string PriceString { get; }
        int RewardAmount { get; }
        int ItemId { get; }
        int Discount { get; }
        string Image { get; }
        StoreProductBannerType BannerType { get; }

        /// <summary>True for a gem package.</summary>
        bool IsFavorPackage { get; }
    }
}
