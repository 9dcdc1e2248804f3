namespace Belsavel.CurrencyShop
{
    /// <summary>The banner a shop offer shows.</summary>
    public enum StoreProductBannerType
    {
        None,
        BestValue,
        MostPopular
    }
}
