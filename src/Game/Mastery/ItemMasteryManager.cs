/*
 * Counts harvests per product and turns them into mastery levels. Each CellHarvested event raises
 * the product's count in the player's progress dictionary, and LevelFor works out the level by
 * walking the item's thresholds. When the level changes, the reward descriptor at index level - 1
 * becomes rewards, which are applied and then reported with fresh info. Per-item mastery data
 * comes from Data, and counts come from ProgressData, which reloads when the context version
 * changes. The harvest subscription made in Awake is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Rewards;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// Recipe mastery: each harvest of a product with mastery levels (game data) counts toward
    /// its next level; the player's counts are the context entry "UserItemMastery". A level
    /// gained applies its rewards and raises ItemMasteryLevelGained.
    /// </summary>
    public class ItemMasteryManager : GameContextModel<ProtobufDictionary<int, ItemMasteryMessage>, ItemMasteryManager>
    {
        private const string kProgressKey = "UserItemMastery";

        public static event Action<int, ItemMasteryInfo, List<IReward>> ItemMasteryLevelGained;

        private IntToIntDictionaryMessage _progress;
        /// <summary>
        /// The version of the entry at the last load. Each read of ProgressData compares it, so a
        /// change made to the entry elsewhere is picked up.
        /// </summary>
        private int _progressVersion = -1;

        void Awake()
        {
            HarvestCraftModel.CellHarvested += HandleCellHarvested;
        }

        protected override void OnDestroy()
        {
            HarvestCraftModel.CellHarvested -= HandleCellHarvested;
            base.OnDestroy();
        }

        public bool HasMasteryInfo(int itemId)
        {
            return Mastery(itemId) != null;
        }

        public bool IsMaxMasteryLevel(int itemId)
        {
            ItemMasteryMessage mastery = Mastery(itemId);
            // Max level means the count has met every threshold. For example, with thresholds {10,
            // 25} a count of 25 gives level 2, which equals Length.
            return mastery != null && LevelFor(mastery, Progress(itemId)) >= mastery.thresholds.Length;
        }

        /// <summary>Level 0 with no threshold for an item without mastery levels.</summary>
        public ItemMasteryInfo GetMasteryInfoForItem(int itemId)
        {
            ItemMasteryMessage mastery = Mastery(itemId);
            int progress = Progress(itemId);
            if (mastery == null || mastery.thresholds.Length == 0)
            {
                return new ItemMasteryInfo(0, progress, 0);
            }
            int level = LevelFor(mastery, progress);
            // At max level the level equals Length, so the index is clamped to the last threshold
            // and progress is capped to it. For example, with {10, 25} and progress 30 this gives
            // level 2, threshold 25 and progress 25.
            int threshold = mastery.thresholds[Math.Min(level, mastery.thresholds.Length - 1)];
            return new ItemMasteryInfo(level, Math.Min(progress, threshold), threshold);
        }

        /// <summary>The reward of each level, in level order.</summary>
        public IRewardDescriptor[] GetRewardsForItem(int itemId)
        {
            ItemMasteryMessage mastery = Mastery(itemId);
            return mastery == null ? new IRewardDescriptor[0] : mastery.rewards.ToArray();
        }

        private void HandleCellHarvested(ulong cellId, int craftId, int productItemId)
        {
            ItemMasteryMessage mastery = Mastery(productItemId);
            if (mastery == null)
            {
                return;
            }
            int count = Progress(productItemId);
            int levelBefore = LevelFor(mastery, count);
            // The old count and level are taken before the write, so the two levels compare the
            // harvest before and after. For example, with {10, 25} a count going from 9 to 10
            // moves from level 0 to 1 and uses rewards[0].
            ProgressData.data[productItemId] = count + 1;
            int level = LevelFor(mastery, count + 1);
            // Only a harvest that crosses a threshold gets past here.
            if (level == levelBefore)
            {
                return;
            }
            List<IReward> rewards = new List<IReward>();
            // A level beyond the reward list yields no rewards, but the event still fires with the
            // empty list.
            if (level - 1 < mastery.rewards.Count)
            {
                rewards = ItemMasteryRewardsFactory.Instance.MakeRewardsWithDescriptor(mastery.rewards[level - 1]);
            }
            foreach (IReward reward in rewards)
            {
                reward.Apply();
            }
            if (ItemMasteryLevelGained != null)
            {
                ItemMasteryLevelGained(productItemId, GetMasteryInfoForItem(productItemId), rewards);
            }
        }

        private ItemMasteryMessage Mastery(int itemId)
        {
            ItemMasteryMessage mastery;
            return Data != null && Data.data.TryGetValue(itemId, out mastery) ? mastery : null;
        }

        private int Progress(int itemId)
        {
            int count;
            // TryGetValue leaves count at 0 for an item not yet harvested.
            ProgressData.data.TryGetValue(itemId, out count);
            return count;
        }

        private static int LevelFor(ItemMasteryMessage mastery, int count)
        {
            int level = 0;
            // The loop stops at the first threshold the count has not reached, so the level is the
            // number of leading thresholds met. For example, {10, 25} with count 12 gives 1.
            while (level < mastery.thresholds.Length && count >= mastery.thresholds[level])
            {
                level++;
            }
            return level;
        }

        private IntToIntDictionaryMessage ProgressData
        {
            get
            {
                int version = GameContextController.Version(kProgressKey);
                if (_progress == null || _progressVersion != version)
                {
                    _progressVersion = version;
                    // A missing entry becomes an empty dictionary, so every item reads a count of
                    // 0 until a harvest is written.
                    _progress = GameContextController.Load<IntToIntDictionaryMessage>(kProgressKey) ?? new IntToIntDictionaryMessage();
                }
                return _progress;
            }
        }
    }
}
