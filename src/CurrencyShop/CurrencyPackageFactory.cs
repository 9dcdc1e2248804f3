using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Currency;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// Makes the offers of the upsell dialogs. The app's factory becomes Instance when it is
    /// created.
    /// </summary>
    public abstract class CurrencyPackageFactory
    {
        public static CurrencyPackageFactory Instance { get; private set; }

        protected CurrencyPackageFactory()
        {
            Instance = this;
        }

        public abstract void GetCoinPackages(int amount, Action<List<ICurrencyShopItem>> callback);

        public abstract void GetFavorPackages(int amount, Action<List<ICurrencyShopItem>> callback);

        /// <summary>Hands on the offers the predicate accepts.</summary>
        public virtual void GetUpsellPurchaseablesForPredicate(ICurrencyShopItem[] items, ICurrencyShopItemsPredicate filter, Action<List<ICurrencyShopItem>> callback)
        {
            callback(items.Where(filter.Accepts).ToList());
        }

        /// <summary>Accepts the offers of the currency that give at least the amount.</summary>
        protected ICurrencyShopItemsPredicate CreateStandardUpsellPredicate(int amount, CurrencyManager.CurrencyType type)
        {
            return new StandardUpsellPredicate(amount, type);
        }

        private class StandardUpsellPredicate : ICurrencyShopItemsPredicate
        {
            private readonly int _amount;
            private readonly CurrencyManager.CurrencyType _type;

            public StandardUpsellPredicate(int amount, CurrencyManager.CurrencyType type)
            {
                _amount = amount;
                _type = type;
            }

            public bool Accepts(ICurrencyShopItem item)
            {
                return item.RewardType == _type && item.RewardAmount >= _amount;
            }
        }
    }
}
