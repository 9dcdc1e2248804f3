/*
 * Reads and changes the player's balances by mapping each currency to one UserInfo property.
 * Affordability checks, the shortfall and spending are all computed from that balance. Spending
 * checks first and changes nothing when it fails. The three package-pricing calls are passed
 * straight to a converter, which SetPackageConverter must register before any of them runs.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Currency
{
    /// <summary>
    /// The player's wallet (coins, gems, food in UserInfo): what they can afford, what they
    /// lack, spending and adding; the cost of missing currency in gem-bought packages comes from
    /// the registered package converter.
    /// </summary>
    public class CurrencyManager : Singleton<CurrencyManager>
    {
        /// <summary>
        /// Each value maps to one UserInfo property, in both Balance and SetBalance.
        /// </summary>
        public enum CurrencyType
        {
            CASH,
            FAVORPOINTS,
            FOOD
        }

        private ICurrencyPackageConverter _packageConverter;

        /// <summary>The start registers the app's converter here.</summary>
        public void SetPackageConverter(ICurrencyPackageConverter converter)
        {
            _packageConverter = converter;
        }

        public int Balance(CurrencyType type)
        {
            // The default branch covers FOOD and any other value cast to the enum.
            switch (type)
            {
                case CurrencyType.CASH:
                    return UserInfo.Instance.Cash;
                case CurrencyType.FAVORPOINTS:
                    return UserInfo.Instance.FavorAmount;
                default:
                    return UserInfo.Instance.Food;
            }
        }

        public bool CheckIfUserCanAfford(int amount, CurrencyType type)
        {
            return Balance(type) >= amount;
        }

        /// <summary>
        /// The shortfall never goes below zero. For example, an amount of 50 with a balance of 30
        /// gives 20, and with a balance of 60 gives 0.
        /// </summary>
        public int CurrencyMissing(int amount, CurrencyType type)
        {
            return Math.Max(0, amount - Balance(type));
        }

        /// <summary>Takes the amount from the wallet; false and no change when it is short.</summary>
        public bool SpendCurrency(int amount, CurrencyType type)
        {
            // Rejecting negative amounts stops this method from raising a balance.
            if (amount < 0 || !CheckIfUserCanAfford(amount, type))
            {
                return false;
            }
            SetBalance(type, Balance(type) - amount);
            return true;
        }

        public void AddCurrency(int amount, CurrencyType type)
        {
            SetBalance(type, Balance(type) + amount);
        }

        public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyType type)
        {
            // Until SetPackageConverter has run, the field is null and these forwarding calls
            // throw NullReferenceException.
            return _packageConverter.PurchaseListForCurrency(quantityNeeded, type);
        }

        public int RewardAmountForCurrency(int quantityNeeded, CurrencyType type)
        {
            return _packageConverter.RewardAmountForCurrency(quantityNeeded, type);
        }

        public int FavorCostForCurrency(int quantityNeeded, CurrencyType type)
        {
            return _packageConverter.FavorCostForCurrency(quantityNeeded, type);
        }

        /// <summary>
        /// The new value goes through the UserInfo setters, which write it into the cached player
        /// record.
        /// </summary>
        private static void SetBalance(CurrencyType type, int value)
        {
            switch (type)
            {
                case CurrencyType.CASH:
                    UserInfo.Instance.Cash = value;
                    break;
                case CurrencyType.FAVORPOINTS:
                    UserInfo.Instance.FavorAmount = value;
                    break;
                default:
                    UserInfo.Instance.Food = value;
                    break;
            }
        }
    }
}
