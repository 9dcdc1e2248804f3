namespace Belsavel.CurrencyShop
{
    /// <summary>An entry of the coin package list.</summary>
    public interface ICoinPackageMessage
    {
        CoinPackageMessage BaseCoinPackage { get; }

        string PrefabName { get; }

        /// <summary>Coins per gem of the package's price.</summary>
        double Multiplier { get; }
    }
}
