/*
 * Exposes the loaded int-to-int message as a dictionary whose keys AppCoinPackage compares against
 * the player's level.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    public class CoinRedemptionSchedule : GameContextModel<IntToIntDictionaryMessage, CoinRedemptionSchedule>
    {
        public Dictionary<int, int> Schedule
        {
            get { return Data.data; }
        }
    }
}
