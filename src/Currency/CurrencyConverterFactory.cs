using System;

namespace Belsavel.Currency
{
    /// <summary>Gem costs of speeding things up.</summary>
    public class CurrencyConverterFactory
    {
        private static readonly CurrencyConverterFactory s_factory = new CurrencyConverterFactory();

        public static CurrencyConverterFactory GetFactory()
        {
            return s_factory;
        }

        /// <summary>
        /// The gem cost of finishing now: the base cost for the whole maturity scaled by the time
        /// left, rounded up, for each of count. E.g. maturity 100, cost 10, 25 left gives 3.
        /// </summary>
        public int ProratedFertilizeCost(int maturity, int baseCost, int timeRemaining, int count)
        {
            if (timeRemaining <= 0)
            {
                return 0;
            }
            if (maturity <= 0 || timeRemaining >= maturity)
            {
                return baseCost * count;
            }
            return (int)Math.Ceiling((double)baseCost * timeRemaining / maturity) * count;
        }
    }
}
