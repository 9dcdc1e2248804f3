using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The items the player keeps in storage, per storage type (context key "Storage"). An item
    /// stays in the storage type that holds it; a new one goes to Seasonal when it is a
    /// limited-time item, else to the Pantry. The Pantry holds up to its storage cell's capacity;
    /// Seasonal has no limit.
    /// </summary>
    public class BoardStorageManager : GameContextModel<BoardStorageMessage, BoardStorageManager>
    {
        /// <summary>Storage type ids (a storage cell's item subcategory).</summary>
        public static class StorageType
        {
            public const int Seasonal = 0;
            public const int Pantry = 1;
        }

        public static event Action StorageChanged;

        private BoardStorageMessage _empty;

        protected override string ContextKey
        {
            get { return "Storage"; }
        }

        public BoardStorageMessage Model
        {
            get
            {
                if (Data != null)
                {
                    return Data;
                }
                if (_empty == null)
                {
                    _empty = new BoardStorageMessage();
                }
                return _empty;
            }
        }

        public StorageCellBehaviour GetDefaultStorageCell()
        {
            return GetStorageCellForType(StorageType.Pantry);
        }

        public StorageCellBehaviour GetStorageCellForType(int storageType)
        {
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                StorageCellBehaviour storage = cell.GetComponent<StorageCellBehaviour>();
                if (storage != null && storage.StorageTypeId == storageType)
                {
                    return storage;
                }
            }
            return null;
        }

        public int GetStorageTypeForItem(int itemId)
        {
            foreach (KeyValuePair<int, IntToIntDictionaryMessage> storage in Model.storages)
            {
                if (storage.Value.data.ContainsKey(itemId))
                {
                    return storage.Key;
                }
            }
            bool limited = CellBoardItemList.Instance.ContainsKey(itemId) && CellBoardItemList.Instance.LoadById(itemId).CellBoardItem.isLimitedTimeItem;
            return limited ? StorageType.Seasonal : StorageType.Pantry;
        }

        public List<int> GetItemsFromStorageType(int storageType)
        {
            IntToIntDictionaryMessage storage;
            return Model.storages.TryGetValue(storageType, out storage) ? storage.data.Keys.ToList() : new List<int>();
        }

        public int GetNumberInStorage(int itemId)
        {
            IntToIntDictionaryMessage storage;
            int count;
            return Model.storages.TryGetValue(GetStorageTypeForItem(itemId), out storage) && storage.data.TryGetValue(itemId, out count) ? count : 0;
        }

        public bool HasItem(int itemId)
        {
            return GetNumberInStorage(itemId) > 0;
        }

        /// <summary>The space the item's own stack takes.</summary>
        public int GetCurrentSpaceUsedByItem(int itemId)
        {
            return GetNumberInStorage(itemId);
        }

        /// <summary>The space taken in the item's storage type.</summary>
        public int GetCurrentSpaceUsedForItem(int itemId)
        {
            IntToIntDictionaryMessage storage;
            return Model.storages.TryGetValue(GetStorageTypeForItem(itemId), out storage) ? storage.data.Values.Sum() : 0;
        }

        /// <summary>The item's storage type's capacity: its storage cell's, none without one, unlimited for Seasonal.</summary>
        public int GetCapacityForItem(int itemId)
        {
            int storageType = GetStorageTypeForItem(itemId);
            if (storageType == StorageType.Seasonal)
            {
                return int.MaxValue;
            }
            StorageCellBehaviour storage = GetStorageCellForType(storageType);
            return storage != null ? storage.GetCapacity() : 0;
        }

        public int GetAvailableSpaceForItem(int itemId)
        {
            int capacity = GetCapacityForItem(itemId);
            return capacity == int.MaxValue ? capacity : capacity - GetCurrentSpaceUsedForItem(itemId);
        }

        /// <summary>Stores one of the item when there is space for it.</summary>
        public bool StoreBoardItem(int itemId)
        {
            return StoreBoardItem(itemId, 1, true);
        }

        /// <summary>Stores the items; with checkSpace, only when they all fit.</summary>
        public bool StoreBoardItem(int itemId, int quantity, bool checkSpace)
        {
            if (checkSpace && GetAvailableSpaceForItem(itemId) < quantity)
            {
                return false;
            }
            int storageType = GetStorageTypeForItem(itemId);
            IntToIntDictionaryMessage storage;
            if (!Model.storages.TryGetValue(storageType, out storage))
            {
                storage = new IntToIntDictionaryMessage();
                Model.storages[storageType] = storage;
            }
            storage.data[itemId] = GetNumberInStorage(itemId) + quantity;
            Changed();
            return true;
        }

        /// <summary>Takes the items out of storage; false, and nothing taken, when fewer are stored.</summary>
        public bool RemoveBoardItem(int itemId, int quantity)
        {
            int count = GetNumberInStorage(itemId);
            if (count < quantity)
            {
                return false;
            }
            if (quantity <= 0)
            {
                return true;
            }
            Dictionary<int, int> stack = Model.storages[GetStorageTypeForItem(itemId)].data;
            if (count == quantity)
            {
                stack.Remove(itemId);
            }
            else
            {
                stack[itemId] = count - quantity;
            }
            Changed();
            return true;
        }

        private static void Changed()
        {
            if (StorageChanged != null)
            {
                StorageChanged();
            }
        }
    }
}
