/*
 * Coin reward, grouped with the other currencies and shown with the coin icon; applying it adds
 * its amount as cash.
 */
using Belsavel.Currency;

namespace Belsavel.Rewards
{
    /// <summary>Coins added to the wallet.</summary>
    public class CashReward : Reward
    {
        public CashReward(int amount) : base(amount, kCurrencyPosition)
        {
        }

        public override void Apply()
        {
            // Count() is the amount given to the constructor.
            CurrencyManager.Instance.AddCurrency(Count(), CurrencyManager.CurrencyType.CASH);
        }

        public override string DisplaySpriteName()
        {
            return "icon_coin_small.png";
        }

        public override string DisplayText()
        {
            return "Coins";
        }
    }
}
