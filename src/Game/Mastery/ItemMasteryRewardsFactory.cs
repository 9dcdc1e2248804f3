/*
 * Builds a mastery level's reward list in two steps. The shared factory first turns the
 * descriptor's common fields into rewards. The recurring bonuses are then appended, but only for
 * values above zero.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Rewards;

namespace Belsavel.Game.Mastery
{
    /// <summary>The rewards of a mastery level: the usual ones of the reward factory, then the lasting recipe bonuses.</summary>
    public class ItemMasteryRewardsFactory
    {
        private static readonly ItemMasteryRewardsFactory s_instance = new ItemMasteryRewardsFactory();

        public static ItemMasteryRewardsFactory Instance
        {
            get { return s_instance; }
        }

        public List<IReward> MakeRewardsWithDescriptor(ItemMasteryRewardDescriptor descriptor)
        {
            List<IReward> rewards = RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(descriptor);
            // Zero or negative bonus values add nothing. For example, a level with only coins gets
            // just the shared factory's rewards.
            if (descriptor.ExtraServings > 0)
            {
                rewards.Add(new RecurringIncomeReward(descriptor.ExtraServings));
            }
            if (descriptor.MaturityPercent > 0f)
            {
                rewards.Add(new RecurringMaturityReward(new IntPercent(descriptor.MaturityPercent)));
            }
            return rewards;
        }
    }
}
