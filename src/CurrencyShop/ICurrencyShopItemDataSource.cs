namespace Belsavel.CurrencyShop
{
    /// <summary>Tells a shop cell the bonus its offer gives over the cheapest one's rate.</summary>
    public interface ICurrencyShopItemDataSource
    {
        int BonusAmount(int index);
    }
}
