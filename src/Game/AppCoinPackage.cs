/*
 * Computes a coin package's reward from its price, a level-dependent redemption basis and the
 * package's own multiplier, read from the message held by the base class.
 */
using Belsavel.CurrencyShop;
using Belsavel.Core;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class AppCoinPackage : CoinPackage
    {
        public AppCoinPackage(ICoinPackageMessage coinPackageMessage)
            : base(coinPackageMessage)
        {
        }

        public override int RewardAmount
        {
            // The product is truncated toward zero. For example, price 5, basis 10 and multiplier
            // 1.25 give 62, and a basis of 0 gives 0.
            get { return (int)(Price * GetCoinRedemptionBasis() * AppMessage.Multiplier); }
        }

        /// <summary>
        /// Takes the largest value among entries whose key is at most the player's level. With
        /// schedule {1:10, 5:12} and level 7 it returns 12; below every key it returns 0.
        /// </summary>
        int GetCoinRedemptionBasis()
        {
            int basis = 0;
            Dictionary<int, int> schedule = CoinRedemptionSchedule.Instance.Schedule;
            foreach (KeyValuePair<int, int> entry in schedule)
            {
                if (UserInfo.Instance.Level >= entry.Key)
                {
                    basis = Mathf.Max(basis, entry.Value);
                }
            }
            return basis;
        }

        AppCoinPackageMessage AppMessage
        {
            get { return (AppCoinPackageMessage)_coinPackageMessage; }
        }
    }
}
