/*
 * Gem reward, grouped with the other currencies and shown with the gem icon; applying it adds its
 * amount to the favor points currency.
 */
using Belsavel.Currency;

namespace Belsavel.Rewards
{
    /// <summary>Gems added to the wallet.</summary>
    public class FavorReward : Reward
    {
        public FavorReward(int amount) : base(amount, kCurrencyPosition)
        {
        }

        public override void Apply()
        {
            // Gems are the FAVORPOINTS currency type.
            CurrencyManager.Instance.AddCurrency(Count(), CurrencyManager.CurrencyType.FAVORPOINTS);
        }

        public override string DisplaySpriteName()
        {
            return "icon_gem_small.png";
        }

        public override string DisplayText()
        {
            return "Gems";
        }
    }
}
