namespace Belsavel.Rewards
{
    /// <summary>What a reward holds (a quest's, an order's, a mastery level's); 0 is none.</summary>
    public interface IRewardDescriptor
    {
        int Cash { get; }
        int Cash2 { get; }
        int Experience { get; }
        int FavorPoints { get; }
        int Food { get; }
        int Stars { get; }
        int Energy { get; }
        int ItemId { get; }
        int ItemQuantity { get; }
        int UnlockItemId { get; }
        int UnlockCraftId { get; }
        int UnlockExpansionId { get; }

        /// <summary>An item reward only fits into free storage space.</summary>
        bool CheckStorageCapacity { get; }

        /// <summary>False when the item is granted elsewhere and the reward only shows it.</summary>
        bool ApplyItemReward { get; }
    }
}
