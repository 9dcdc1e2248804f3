namespace Belsavel.CurrencyShop
{
    /// <summary>Picks the shop offers that fit (e.g. those covering a shortfall).</summary>
    public interface ICurrencyShopItemsPredicate
    {
        bool Accepts(ICurrencyShopItem item);
    }
}
