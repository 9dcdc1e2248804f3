/*
 * Base model for a storage cell, whose subclasses supply the upgrade, buy-all and item display
 * rules; the base class reads _storageItems but never fills it. SetupModel records the storage
 * type and cell, reads the capacity from the item's board record, then runs the item-list hook and
 * then the storage hook. Stored counts come from BoardStorageManager, not from this model's list.
 * Discarding checks that count, raises the subclass's discard event, then removes the items
 * through the manager.
 */
using System.Collections.Generic;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// What a storage cell shows and allows: the listed items of its storage type, its capacity
    /// (its item's storage capacity), discarding, and its upgrade (the app side's rules).
    /// </summary>
    public abstract class StorageModel
    {
        protected List<StorageSourceItem> _storageItems = new List<StorageSourceItem>();
        protected ulong _cellId;

        protected StorageModel(int storageTypeId, ulong cellId, int itemId)
        {
            StorageTypeId = storageTypeId;
            _cellId = cellId;
        }

        protected int StorageTypeId { get; private set; }

        /// <summary>
        /// Set only by SetupModel, so GetCapacity returns 0 until SetupModel has run.
        /// </summary>
        protected int StorageCapacity { get; private set; }

        public abstract ConstructablePartList PartsForUpgrade { get; }

        public abstract int BuyAllCost { get; }

        public abstract bool NeedsParts { get; }

        public abstract bool HasUpgrade { get; }

        public abstract int UpgradeCapacity { get; }

        public abstract bool IsDiscardingEnabled { get; }

        public abstract int BuyAllPartsCurrencyMissing { get; }

        public abstract int CurrentStorageCount { get; }

        public int CurrentTotalItemCount
        {
            get { return _storageItems.Count; }
        }

        public abstract string GetItemThumbnail(int itemId);

        public abstract string GetItemName(int itemId);

        public abstract string GetMoreItemThumbnail(int itemId);

        public abstract string GetMoreItemName(int itemId);

        public abstract int GetMoreItemId(int itemId);

        public abstract bool BuyAllParts();

        public abstract bool UpgradeStorage();

        protected abstract void OnItemListChanged();

        protected abstract void OnStorageChanged();

        protected abstract void SendDiscardChangeEvent(int itemId, int amount);

        /// <summary>Takes the storage's type, cell and item, then rebuilds the lookups and the list.</summary>
        protected virtual void SetupModel(int storageTypeId, ulong cellId, int itemId)
        {
            StorageTypeId = storageTypeId;
            _cellId = cellId;
            var storage = CellBoardItemList.Instance.LoadById(itemId).CellBoardItem.storage;
            // An item whose board record has no storage entry gives a capacity of 0.
            StorageCapacity = storage != null ? storage.capacity : 0;
            // The item list is rebuilt before the storage hook runs.
            OnItemListChanged();
            OnStorageChanged();
        }

        public int GetCapacity()
        {
            return StorageCapacity;
        }

        public int GetNumberInStorage(int itemId)
        {
            // Works for any item id, listed here or not, because the count is read from the shared
            // manager.
            return BoardStorageManager.Instance.GetNumberInStorage(itemId);
        }

        public int GetItemIdFromIndex(int index)
        {
            // The index must lie in 0..CurrentTotalItemCount-1, or the list indexer throws
            // ArgumentOutOfRangeException.
            return _storageItems[index].itemId;
        }

        /// <summary>Throws the amount away when allowed; the server hears first.</summary>
        public bool DiscardItem(int itemId, int amount)
        {
            if (!CanDiscardItem(itemId, amount))
            {
                return false;
            }
            // The event goes out before the removal and is sent even if RemoveBoardItem then
            // returns false.
            SendDiscardChangeEvent(itemId, amount);
            return BoardStorageManager.Instance.RemoveBoardItem(itemId, amount);
        }

        /// <summary>While discarding is enabled, any amount from 1 up to the stored count.</summary>
        protected virtual bool CanDiscardItem(int itemId, int amount)
        {
            // For example, with 3 stored, amounts 1 to 3 pass, while 0 and 4 fail.
            return IsDiscardingEnabled && amount > 0 && GetNumberInStorage(itemId) >= amount;
        }

        protected void HandleOnStorageUpdated()
        {
            OnStorageChanged();
        }

        internal void Refresh()
        {
            // Reruns only the storage hook; the item list is not rebuilt.
            HandleOnStorageUpdated();
        }
    }
}
