namespace Belsavel.Currency
{
    /// <summary>Something bought with one currency at one price.</summary>
    public interface ICurrencyPurchasable
    {
        CurrencyManager.CurrencyType GetCurrencyType();

        int GetCurrencyCost();
    }
}
