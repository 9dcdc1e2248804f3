/*
 * Builds the storage dialog's data for one storage building and manages that building's upgrade.
 * OnItemListChanged indexes grocers and appliances from the global item list. OnStorageChanged
 * then gathers the items held in this storage type plus the infinite storage, and pairs each with
 * the item that produces more of it. The display, counting and discard members read that list, so
 * they reflect the last OnStorageChanged. Upgrade state and costs come from an ItemUpgradeModel
 * rebuilt by SetupModel. The cell upgrade runs through the two board interfaces, with this object
 * acting as both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppStorageModel : StorageModel, ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
    {

        /// <summary>
        /// Items in the infinite storage are merged into every storage view, never count toward
        /// capacity and can never be discarded.
        /// </summary>
        public const int kInfiniteStorageId = 0; // This isn't in the plist and can't be edited
        public const int kPantryStorageId = 1; // This isn't in the plist and can't be edited

        Dictionary<int, AppItemMessage> _grocerMap;
        Dictionary<ApplianceType, AppItemMessage> _applianceMap;

        List<int> _visibleCategories;

        /// <summary>
        /// Describes the upgrade of the item given to SetupModel, so it must be rebuilt whenever
        /// the cell's item changes.
        /// </summary>
        private ItemUpgradeModel _upgradeModel;

        public AppStorageModel(int storageTypeId, ulong cellId, int itemId) : base (storageTypeId, cellId, itemId)
        {
            SetupModel(storageTypeId, cellId, itemId);
        }

        public override ConstructablePartList PartsForUpgrade
        {
            get
            {
                return _upgradeModel.PartsForUpgrade;
            }
        }

        public override int BuyAllCost
        {
            get
            {
                return _upgradeModel.BuyAllCost;
            }
        }

        public override bool NeedsParts
        {
            get { return _upgradeModel.NeedsParts; }
        }

        public override bool HasUpgrade
        {
            get { return _upgradeModel.HasUpgrade; }
        }

        /// <summary>
        /// With no upgrade left, returns a fixed 1000000 instead of a real capacity.
        /// </summary>
        public override int UpgradeCapacity
        {
            get
            {
                if(HasUpgrade)
                {
                    return _upgradeModel.UpgradedItem.CellBoardItem.storage.capacity;
                }
                return 1000000;
            }
        }

        public override bool IsDiscardingEnabled
        {
            get
            {
                // A capacity of zero returns false before the division. For example, 90 items in a
                // capacity of 100 gives 0.9, which is then compared with the discard threshold.
                float cap = this.StorageCapacity;
                if(cap.Equals(0f))
                {
                    return false;
                }
                float percentFull = this.CurrentStorageCount / cap;
                return (percentFull >= Singleton<AppConstants>.Instance.MaxStorageCapacityBeforeDiscard);
            }
        }

        protected override void SetupModel(int storageTypeId, ulong cellId, int itemId)
        {
            base.SetupModel(storageTypeId, cellId, itemId);
            _upgradeModel = new ItemUpgradeModel(itemId);
        }

        /// <summary>
        /// The item from LoadById is dereferenced without a null check, so itemId must exist in the
        /// item list.
        /// </summary>
        public override string GetItemThumbnail(int itemId)
        {
            AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(itemId);
            return item.CellBoardItem.thumbnail;
        }

        public override string GetItemName(int itemId)
        {
            AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(itemId);
            return item.BaseItem.name;
        }

        /// <summary>
        /// Uses the first storage entry with this itemId and shows its source item. It returns an
        /// empty string when the item is not in the list built by OnStorageChanged or the source id
        /// does not load.
        /// </summary>
        public override string GetMoreItemThumbnail(int itemId)
        {
            foreach(StorageSourceItem s in _storageItems)
            {
                if(s.itemId == itemId)
                {
                    AppItemMessage sourceItem = Singleton<AppItemList>.Instance.LoadById(s.sourceItemId);
                    if(sourceItem != null)
                    {
                        return sourceItem.CellBoardItem.thumbnail;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same lookup as GetMoreItemThumbnail, returning the source item's name or an empty
        /// string.
        /// </summary>
        public override string GetMoreItemName(int itemId)
        {
            foreach(StorageSourceItem s in _storageItems)
            {
                if(s.itemId == itemId)
                {
                    AppItemMessage sourceItem = Singleton<AppItemList>.Instance.LoadById(s.sourceItemId);
                    if(sourceItem != null)
                    {
                        return sourceItem.BaseItem.name;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the item the player can get more of this item from. For an ingredient, the grocer
        /// whose type is a bit of its ingredient mask; failing that, if it is also an appliance, the
        /// first non-ingredient appliance by display order. For a part, its source item; otherwise
        /// 0. Needs OnItemListChanged to have filled _grocerMap first.
        /// </summary>
        public override int GetMoreItemId(int itemId)
        {
            AppItemMessage message = Singleton<AppItemList>.Instance.LoadById(itemId);
            if (message.IsIngredient)
            {
                int ingredientMask = message.IngredientItem.IngredientTypeMask;
                // Takes the first grocer type, in dictionary order, for which the item is an
                // ingredient. If none matches, the result is the default 0, which only succeeds if
                // the map has a key 0.
                int grocerType = _grocerMap.Keys.FirstOrDefault(message.IsIngredientForGrocer);
                if (message.IngredientItem != null && _grocerMap.ContainsKey(grocerType))
                {
                    return _grocerMap[grocerType].ItemId;
                }
                else if (message.IsAppliance)
                {
                    AppItemMessage[] appliances = Singleton<AppItemList>.Instance.GetApplianceItemsOfType(ingredientMask);
                    //Sort the list
                    Array.Sort(appliances, new ApplianceDisplayOrderComparer());
                    for (int i = 0; i < appliances.Length; ++i)
                    {
                        if (!appliances[i].IsIngredient)
                        {
                            return appliances[i].ItemId;
                        }
                    }
                }
            }

            if(message.PartItem != null)
            {
                return message.PartItem.PartSourceItemId;
            }

            return 0;
        }

        protected override void OnItemListChanged()
        {
            // Both maps are rebuilt from scratch, so stale entries from a previous item list
            // cannot survive.
            _grocerMap = new Dictionary<int, AppItemMessage>();
            _applianceMap = new Dictionary<ApplianceType, AppItemMessage>();
            foreach (AppItemMessage item in Singleton<AppItemList>.Instance.Items)
            {
                // Only the first grocer of each type is kept, stored as the base item of its
                // upgrade chain rather than the upgraded item itself.
                if(item.IsGrocerItem && !_grocerMap.ContainsKey(item.GrocerItem.GrocerType))
                {
                    int baseItemId = Singleton<ItemUpgradeManager>.Instance.BaseItemId(item.ItemId);
                    _grocerMap.Add(item.GrocerItem.GrocerType, Singleton<AppItemList>.Instance.LoadById(baseItemId));
                }
                if (item.IsAppliance && !_applianceMap.ContainsKey(item.ApplianceItem.ApplianceType))
                {
                    _applianceMap.Add(item.ApplianceItem.ApplianceType, item);
                }
            }
        }

        class ApplianceDisplayOrderComparer : IComparer<AppItemMessage>
        {
            public int Compare(AppItemMessage a, AppItemMessage b)
            {
                return a.DisplayOrder.CompareTo(b.DisplayOrder);
            }
        }

        protected override void OnStorageChanged()
        {
            // Rebuilt on every change; the display and count members read this list.
            _storageItems = new List<StorageSourceItem>();

            List<int> items = BoardStorageManager.Instance.GetItemsFromStorageType(StorageTypeId);
            items.AddRange(BoardStorageManager.Instance.GetItemsFromStorageType(kInfiniteStorageId));
            // Removes items that are neither ingredients nor parts, and items whose cell board
            // entry reports expired.
            items.RemoveAll(ShouldNotShowInStorage);
            

            foreach (int itemId in items)
            {
                AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(itemId);
                if (!item.IsIngredient && !item.IsConstructablePart)
                {
                    // We aren't interested by other item (decorations and cell board item don't go in the storage dialog).
                    continue;
                }

                StorageSourceItem newStorageSourceItem = new StorageSourceItem();
                newStorageSourceItem.itemId = itemId;
                // Depends on _grocerMap, so OnItemListChanged must have run before this.
                newStorageSourceItem.sourceItemId = GetMoreItemId(itemId);
                _storageItems.Add(newStorageSourceItem);
            }

            // Sort keys in order: locked items before unlocked ones (bool false sorts first),
            // lower storage type id first (infinite 0 before pantry 1), limited-time items first,
            // then unlocked items by count descending and locked items by minimum level ascending.
            _storageItems.Sort((StorageSourceItem s_a, StorageSourceItem s_b) =>
            {
                AppItemMessage itemA = Singleton<AppItemList>.Instance.LoadById(s_a.itemId);
                AppItemMessage itemB = Singleton<AppItemList>.Instance.LoadById(s_b.itemId);


                int storageA = BoardStorageManager.Instance.GetStorageTypeForItem(s_a.itemId);
                int storageB = BoardStorageManager.Instance.GetStorageTypeForItem(s_b.itemId);
                
                if (itemA.IsUnlocked != itemB.IsUnlocked)
                {
                    return itemA.IsUnlocked.CompareTo(itemB.IsUnlocked);
                }
                if (storageA != storageB)
                {
                    return storageA.CompareTo(storageB);
                }
                if (itemA.IsLimitedTimeItem != itemB.IsLimitedTimeItem)
                {
                    return itemB.IsLimitedTimeItem.CompareTo(itemA.IsLimitedTimeItem);
                }
                else if (itemA.IsUnlocked)
                {
                    //The items are unlocked
                    int countB = this.GetNumberInStorage(s_b.itemId);
                    return countB.CompareTo(GetNumberInStorage(s_a.itemId));
                }
                else
                {
                    //Locked items
					return itemA.MinLevel.CompareTo(itemB.MinLevel);
                }
            });
        }

        /// <summary>
        /// Predicate for RemoveAll: true drops the item from the storage view.
        /// </summary>
        private bool ShouldNotShowInStorage(int itemId)
        {
            AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(itemId);
            return (!item.IsIngredient && !item.IsConstructablePart) || item.CellBoardItem.IsExpired();
        }

        protected override void SendDiscardChangeEvent(int itemId, int amount)
        {
            DiscardIngredientChangeEventMessage message = new DiscardIngredientChangeEventMessage(itemId, amount);
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(message);
        }

        /// <summary>
        /// The result comes only from the upgrade model: the upgrade must be unlocked, have all
        /// parts and exist.
        /// </summary>
        public bool CanUpgrade(Cell cell)
        {
            if(!_upgradeModel.IsUpgradeUnlocked)
            {
                return false;
            }

            if(_upgradeModel.NeedsParts)
            {
                return false;
            }

            if(!_upgradeModel.HasUpgrade)
            {
                return false;
            }

            return true;
        }

        public int UpgradedItemId(Cell cell)
        {
            return _upgradeModel.UpgradedItem.BaseItem.itemId;
        }

        /// <summary>
        /// Consumes the parts and queues the change event while _upgradeModel still describes the
        /// old item; CellItemUpgraded replaces it afterwards.
        /// </summary>
        public void CellItemWillUpgrade(Cell cell)
        {
            _upgradeModel.UseAllParts();
            UpgradeCellChangeEventMessage message = new UpgradeCellChangeEventMessage(cell.CellId, UpgradedItemId(cell));
            Singleton<ChangeEventController>.Instance.AddChangeEvent(message);
        }

        public void CellItemUpgraded(Cell cell)
        {
            // The new item's sub category becomes the storage type id, so the upgraded building
            // may map to a different storage type.
            SetupModel(cell.item.ItemInfo.CellBoardItem.subCategory, cell.CellId, cell.item.ItemId);
            HandleOnStorageUpdated();
        }

        public override bool BuyAllParts()
        {
            if (_upgradeModel.BuyAllParts())
            {
                // Refreshes the storage data only when the purchase succeeded.
                HandleOnStorageUpdated();
                return true;
            }

            return false;
        }

        public override int BuyAllPartsCurrencyMissing
        {
            get
            {
                return _upgradeModel.BuyAllPartsCurrencyMissing;
            }
        }

        public override bool UpgradeStorage()
        {
            Cell cell = CellRegistry.Instance.GetCellById(_cellId);
            // Passes itself twice, as the upgrade data source and as the delegate that receives
            // the will-upgrade and upgraded callbacks.
            return cell.Upgrade(this, this);
        }

        public override int CurrentStorageCount
        {
            get
            {
                // Counts only pantry items whose release has not ended; a releaseEndTime of 0
                // means no end. Infinite storage items are left out.
                int total = 0;
                foreach (StorageSourceItem item in _storageItems)
                {
                    AppItemMessage message = Singleton<AppItemList>.Instance.LoadById(item.itemId);
                    bool isExpired = (message.CellBoardItem.releaseEndTime != 0) && (message.CellBoardItem.releaseEndTime < TimeUtils.Now);
                    bool isOfPantry = (BoardStorageManager.Instance.GetStorageTypeForItem(item.itemId) == kPantryStorageId);

                    if (isOfPantry && !isExpired)
                    {
                        total += GetNumberInStorage(item.itemId);
                    }
                }
                return total;
            }
        }

        protected override bool CanDiscardItem(int itemId, int amount)
        {
            // Infinite Storage
            bool infiniteBin = BoardStorageManager.Instance.GetStorageTypeForItem(itemId) == kInfiniteStorageId;
            // Items in the infinite storage can never be discarded, whatever the base rules say.
            return !infiniteBin && base.CanDiscardItem(itemId, amount);
        }
    }
}
