using System.Collections.Generic;
using Belsavel.Rewards;

namespace Belsavel.OrderBoard
{
    /// <summary>What an order slot asks of the order board: costs, whether it can be completed, its cooldown and its loot.</summary>
    public interface IOrderSlotDataSource
    {
        int GetFavorCostToSpeedUpSlot(int slotId);

        int GetPartialCompleteFavorCost(int slotId);

        bool CanCompleteSlot(int slotId);

        bool CanPartialCompleteSlot(int slotId);

        long GetCooldownForSlot(int slotId);

        List<IReward> GetLootRewards(int slotId);
    }
}
