/*
 * Typed list of app coin package messages that also supports non-generic enumeration by forwarding
 * to its own enumerator.
 */
using Belsavel.CurrencyShop;
using System.Collections;

namespace Belsavel.Game
{
    public class AppCoinPackageList : CoinPackageList<AppCoinPackageMessage, AppCoinPackageList>, IEnumerable
    {
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
