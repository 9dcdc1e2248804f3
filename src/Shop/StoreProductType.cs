namespace Belsavel.Shop
{
    /// <summary>What a currency-shop entry is: a coin package bought with gems, or a store bundle bought with money.</summary>
    public enum StoreProductType
    {
        CoinPackage,
        Bundle
    }
}
