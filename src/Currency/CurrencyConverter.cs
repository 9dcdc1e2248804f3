namespace Belsavel.Currency
{
    /// <summary>Base of the app's currency conversions.</summary>
    public class CurrencyConverter
    {
    }
}
