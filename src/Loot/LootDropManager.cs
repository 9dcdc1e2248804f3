using System.Linq;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.InteractiveReward;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot change events drop (game data: event class name → loot entries). An event drops
    /// the first entry, by priority, that is open, fits the event's item (itemId 0: any) and wins
    /// its chance, rolled from the event's loot hash; the drop is paid through the reward factory
    /// and shown where the event happened, each reward at the point the position finder picks.
    /// </summary>
    public class LootDropManager : GameContextModel<LootDropListMessage, LootDropManager>
    {
        private const string kFloatingTextPrefab = "FloatingText";
        private const float kDropAreaSize = 1f;

        public IInteractiveRewardPositionFinder PositionFinder { get; set; }

        public void DropLoot(ILootDropChangeEvent changeEvent)
        {
            BaseLootDropMessage[] entries;
            if (!HasData() || !Data.data.TryGetValue(changeEvent.GetType().Name, out entries))
            {
                return;
            }
            IItemIdLootConditionChangeEvent itemEvent = changeEvent as IItemIdLootConditionChangeEvent;
            int itemId = itemEvent != null ? itemEvent.ItemId : 0;
            int roll = Roll(changeEvent.LootHashPrefix());
            BaseLootDropMessage drop = entries.OrderByDescending(e => e.priority)
                .FirstOrDefault(e => e.IsValid() && (e.itemId == 0 || e.itemId == itemId) && roll < e.chance);
            if (drop == null)
            {
                return;
            }
            Vector3 dropPosition = changeEvent.DropPosition();
            Rect dropArea = new Rect(dropPosition.x, dropPosition.z, kDropAreaSize, kDropAreaSize);
            foreach (IReward reward in RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(drop.reward))
            {
                reward.Apply();
                AudioController.Instance.PlaySoundEffect(reward.InteractiveSoundName);
                WorldSpaceFloatingTextViewController.Present(new WorldSpaceFloatingTextViewController(kFloatingTextPrefab,
                    PositionFinder.PositionForReward(reward, dropArea), reward.DisplayText()));
            }
        }

        /// <summary>0–99 from the loot hash (FNV-1a), the same for the same event.</summary>
        private static int Roll(string lootHash)
        {
            uint hash = 2166136261;
            foreach (char c in lootHash)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)(hash % 100);
        }
    }
}
