/*
 * Builds the framework's rewards from a descriptor, one for each filled field, in a fixed order:
 * experience, cash, favor points, item, craft unlock.
 */
using System.Collections.Generic;

namespace Belsavel.Rewards
{
    /// <summary>
    /// The framework's rewards for a descriptor: experience, coins, gems, an item and a craft
    /// unlock, each when the descriptor holds it.
    /// </summary>
    public class DefaultRewardFactory : IRewardFactory
    {
        public List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor)
        {
            List<IReward> rewards = new List<IReward>();
            // Zero or negative amounts make no reward, so a descriptor with nothing set gives an
            // empty list.
            if (descriptor.Experience > 0)
            {
                rewards.Add(new ExperienceReward(descriptor.Experience));
            }
            if (descriptor.Cash > 0)
            {
                rewards.Add(new CashReward(descriptor.Cash));
            }
            if (descriptor.FavorPoints > 0)
            {
                rewards.Add(new FavorReward(descriptor.FavorPoints));
            }
            // An item needs both an id and a quantity; id 7 with quantity 0 gives nothing.
            if (descriptor.ItemId > 0 && descriptor.ItemQuantity > 0)
            {
                // Both flags pass through, so an item granted elsewhere is only shown.
                rewards.Add(new ItemReward(descriptor.ItemId, descriptor.ItemQuantity, descriptor.CheckStorageCapacity, descriptor.ApplyItemReward));
            }
            if (descriptor.UnlockCraftId > 0)
            {
                rewards.Add(new UnlockCraftReward(descriptor.UnlockCraftId));
            }
            // The descriptor's other fields are not turned into rewards here.
            return rewards;
        }
    }
}
