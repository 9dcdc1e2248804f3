/*
 * Implemented by the app and registered through CurrencyManager.SetPackageConverter, which
 * forwards its three pricing calls here with the needed quantity and currency.
 */
using System.Collections.Generic;
using Belsavel.Items;

namespace Belsavel.Currency
{
    /// <summary>Prices a shortfall of a currency in gem-bought packages.</summary>
    public interface ICurrencyPackageConverter
    {
        int FavorCostForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType);

        int RewardAmountForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType);

        IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType);
    }
}
