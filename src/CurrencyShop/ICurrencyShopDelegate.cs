namespace Belsavel.CurrencyShop
{
    /// <summary>Hears a shop cell's buy button.</summary>
    public interface ICurrencyShopDelegate
    {
        void OnPurchasePressed(ICurrencyShopItem item, int index);
    }
}
