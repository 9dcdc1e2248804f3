using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.OrderBoard;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The order board (context key "OrderBoard"): slots whose orders are filled with cooked
    /// dishes and sent for their rewards, then rest for a cooldown (shorter after a discard) that
    /// gems can skip. Sending boxes the order (OrderBoardProcessingOrders), the box ends
    /// (OrderBoardDoneProcessing), and collecting the rewards readies the board again
    /// (OrderBoardReadyToProcess); a board under its item's level is locked (OrderBoardLocked).
    /// </summary>
    public class OrderBoardManager : GameContextModel<OrderBoardMessage, OrderBoardManager>, IOrderSlotDataSource
    {
        public static event Action OrderBoardReadyToProcess = delegate {};
        public static event Action OrderBoardProcessingOrders = delegate {};
        public static event Action OrderBoardDoneProcessing = delegate {};
        public static event Action OrderBoardLocked = delegate {};

        private OrderBoardMessage _slotsData;
        private List<AppOrderSlot> _slots = new List<AppOrderSlot>();
        private List<IReward> _sentRewards;
        private List<IReward> _sentLoot;

        protected override string ContextKey
        {
            get { return "OrderBoard"; }
        }

        public int SlotCount
        {
            get { return Slots.Count; }
        }

        /// <summary>An order was sent and its rewards wait to be collected.</summary>
        public bool HasRewardsToCollect
        {
            get { return _sentRewards != null; }
        }

        private List<AppOrderSlot> Slots
        {
            get
            {
                if (_slotsData != Data)
                {
                    _slotsData = Data;
                    _slots = Data == null ? new List<AppOrderSlot>() : Data.slots.Select(s => new AppOrderSlot(s, this)).ToList();
                }
                return _slots;
            }
        }

        public AppOrderSlot GetOrderSlotForIndex(int index)
        {
            return index >= 0 && index < Slots.Count ? Slots[index] : null;
        }

        private AppOrderSlot Slot(int slotId)
        {
            return Slots.FirstOrDefault(s => s.Id == slotId);
        }

        private SingleOrderSlotMessage Message(int slotId)
        {
            return Data.slots.First(s => s.id == slotId);
        }

        #region IOrderSlotDataSource

        public long GetCooldownForSlot(int slotId)
        {
            return Math.Max(0, Message(slotId).readyTime - TimeUtils.Now);
        }

        /// <summary>The slot's speed-up cost for its whole rest, scaled by the rest left.</summary>
        public int GetFavorCostToSpeedUpSlot(int slotId)
        {
            SingleOrderSlotMessage message = Message(slotId);
            return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost((int)(message.readyTime - message.startTime),
                Slot(slotId).BaseFavorSpeedupCost, (int)GetCooldownForSlot(slotId), 1);
        }

        /// <summary>The gems of finishing at once the cooking of every dish still missing.</summary>
        public int GetPartialCompleteFavorCost(int slotId)
        {
            int cost = 0;
            foreach (AppOrderRequiredItem item in Slot(slotId).ItemRequirements)
            {
                AppCraftMessage craft = CookingProductManager.CraftMaking(item.ItemId);
                cost += Math.Max(0, item.RequiredCount - item.FulfilledCount) * (craft != null ? craft.BaseCraft.fertilizeCost : 0);
            }
            return cost;
        }

        public bool CanCompleteSlot(int slotId)
        {
            return CanSend(slotId) && Slot(slotId).ItemRequirements.All(i => i.FulfilledCount >= i.RequiredCount);
        }

        public bool CanPartialCompleteSlot(int slotId)
        {
            return CanSend(slotId) && !CanCompleteSlot(slotId);
        }

        /// <summary>
        /// The item of the highest-priority open drop of the loot entry for the player's level.
        /// </summary>
        public List<IReward> GetLootRewards(int slotId)
        {
            List<IReward> loot = new List<IReward>();
            AppLootDropMessage[] drops;
            string key = OrderBoardLootSchedule.Instance.GetLootEntryKeyForLevel(UserInfo.Instance.Level);
            if (Data != null && Data.loot.TryGetValue(key, out drops))
            {
                AppLootDropMessage drop = drops.Where(d => d.IsValid()).OrderByDescending(d => d.baseLootDrop.priority).FirstOrDefault();
                if (drop != null)
                {
                    loot.AddRange(RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(drop.baseLootDrop.reward));
                }
            }
            return loot;
        }

        #endregion

        /// <summary>An order board stands on the board and its level is reached.</summary>
        private static bool IsOpen
        {
            get
            {
                OrderBoardBehaviour board = FindObjectOfType<OrderBoardBehaviour>();
                return board != null && board.ItemMessage != null && board.ItemMessage.IsUnlocked;
            }
        }

        private bool CanSend(int slotId)
        {
            return Slot(slotId) != null && !HasRewardsToCollect && GetCooldownForSlot(slotId) == 0 && IsOpen;
        }

        /// <summary>Hands a cooked dish to the first open order still missing it.</summary>
        public bool AddItemToOrders(int itemId)
        {
            foreach (AppOrderSlot slot in Slots)
            {
                AppOrderRequiredItem item = slot.ItemRequirements.FirstOrDefault(i => i.ItemId == itemId && i.FulfilledCount < i.RequiredCount);
                if (item != null && CanSend(slot.Id))
                {
                    item.FulfilledCount++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sends a filled order: its rewards wait to be collected and the slot rests.</summary>
        public bool SubmitOrder(int slotId)
        {
            if (!CanCompleteSlot(slotId))
            {
                return false;
            }
            _sentRewards = Slot(slotId).Rewards;
            _sentLoot = GetLootRewards(slotId);
            Rest(slotId, Data.submitCooldown);
            OrderBoardProcessingOrders();
            return true;
        }

        /// <summary>Buys the missing dishes with gems and sends the order.</summary>
        public bool PartialCompleteSlot(int slotId)
        {
            int cost = GetPartialCompleteFavorCost(slotId);
            if (!CanPartialCompleteSlot(slotId) || !CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            foreach (AppOrderRequiredItem item in Slot(slotId).ItemRequirements)
            {
                item.FulfilledCount = Math.Max(item.FulfilledCount, item.RequiredCount);
            }
            return SubmitOrder(slotId);
        }

        /// <summary>Ends the slot's rest at once for gems.</summary>
        public bool SpeedUpSlot(int slotId)
        {
            if (Slot(slotId) == null || GetCooldownForSlot(slotId) == 0
                || !CurrencyManager.Instance.SpendCurrency(GetFavorCostToSpeedUpSlot(slotId), CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            Slot(slotId).ReadyTime = TimeUtils.Now;
            return true;
        }

        /// <summary>Drops the order; the slot rests for the discard cooldown.</summary>
        public bool DiscardSlot(int slotId)
        {
            if (Slot(slotId) == null || GetCooldownForSlot(slotId) > 0)
            {
                return false;
            }
            Rest(slotId, AppConstants.Instance.OrderBoardDiscardSlotCooldown);
            return true;
        }

        /// <summary>The slot rests from now, and its order starts again unfilled.</summary>
        private void Rest(int slotId, long cooldown)
        {
            SingleOrderSlotMessage message = Message(slotId);
            message.startTime = TimeUtils.Now;
            message.readyTime = message.startTime + cooldown;
            foreach (AppOrderRequiredItem item in Slot(slotId).ItemRequirements)
            {
                item.FulfilledCount = 0;
            }
        }

        /// <summary>The sent order is boxed.</summary>
        public void FinishProcessing()
        {
            OrderBoardDoneProcessing();
        }

        /// <summary>Shows the sent order's rewards; the loot is given when the dialog closes.</summary>
        public void PresentRewards()
        {
            if (!HasRewardsToCollect)
            {
                return;
            }
            List<IReward> loot = _sentLoot;
            OrderBoardRewardViewController controller = new OrderBoardRewardViewController(() =>
            {
                foreach (IReward reward in loot)
                {
                    reward.Apply();
                }
                OrderBoardReadyToProcess();
            }, _sentRewards, loot);
            _sentRewards = null;
            _sentLoot = null;
            OrderBoardRewardViewController.Present(controller, ViewPresentation.Immediate);
        }

        /// <summary>Tells the board's cell what state the board is in.</summary>
        public void AnnounceState(AppItemMessage boardItem)
        {
            if (boardItem != null && !boardItem.IsUnlocked)
            {
                OrderBoardLocked();
            }
            else if (HasRewardsToCollect)
            {
                OrderBoardDoneProcessing();
            }
            else
            {
                OrderBoardReadyToProcess();
            }
        }
    }
}
