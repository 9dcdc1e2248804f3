/*
 * Backs a shop view that pages through grocers in GrocerOrderRegistry order. RefreshModel rebuilds
 * the registry, empties the cache and selects the default grocer. The reorder methods select a
 * grocer by item id, and next and previous move the index bounded by the count of ready shops.
 * Element models are created lazily by LoadGrocerModel. Storage queries find the current grocer's
 * storage through its first ingredient.
 */
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// Tracks which shop is open, by its index in GrocerOrderRegistry, and caches one element model
    /// per grocer.
    /// </summary>
    public class GrocerInventoryModel : IGrocerInventoryDataSource, IGrocerInventoryDelegate
    {
        private int _currentShopIndex;

        /// <summary>
        /// Keyed by the grocer's cell id, since a shop's index moves when the order is re-sorted;
        /// emptied when the model is refreshed.
        /// </summary>
        private Dictionary<ulong, GrocerElementInventoryModel> _cachedGrocerModels = new Dictionary<ulong, GrocerElementInventoryModel> ();

        public GrocerInventoryModel ()
        {
            // The constructor refreshes the model, so the registry is initialized and the default
            // grocer selected from construction onward.
            RefreshModel ();
        }
        
        public bool ShouldShowCloseButton
        {
            get
            {
                return true;
            }
        }

        public bool IsCurrentGrocerBuilt
        {
            get
            {
                Cell cell = CellRegistry.Instance.GetCellById(this.CurrentGrocerCellId);
                return cell.IsFullyBuilt();
            }
        }

        /// <summary>
        /// Returns 0 when the current index has no registry entry.
        /// </summary>
        public ulong CurrentGrocerCellId
        {
            get
            {
                GrocerOrderEntry entry = GrocerOrderRegistry.GrocerOrderAtIndex(_currentShopIndex);

                if (entry == null)
                {
                    return 0;
                }

                return entry.cellId;
            }
        }

        /// <summary>
        /// Returns null until LoadGrocerModel has cached a model for the current cell.
        /// </summary>
        private GrocerElementInventoryModel CurrentGrocerModel
        {
            get
            {				
                if (!_cachedGrocerModels.ContainsKey (this.CurrentGrocerCellId))
                {
                    return null;
                }

                return _cachedGrocerModels [this.CurrentGrocerCellId];
            }
        }

        /// <summary>
        /// Counts registry entries whose first board cell with that item id is ready. Entries with
        /// no cells on the board are not counted.
        /// </summary>
        public int NumberOfAvailableShops
        {
            get
            {
                int numberOfShops = 0;
                foreach (GrocerOrderEntry entry in GrocerOrderRegistry.GrocerOrderList)
                {
                    var cells = SharedBoard.Instance.GetCellsWithItemId(entry.itemId);
                    if (cells != null && cells.Length > 0 && cells[0].BaseCell.IsReady())
                    {
                        numberOfShops ++;
                    }
                }
                return numberOfShops;
            }
        }

        public int CurrentShopIndex
        {
            get
            {
                return _currentShopIndex;
            }
        }
        
        public static bool IsItemInGrocers(int itemId)
        {
            return GrocerOrderRegistry.ContainsItemId(itemId);
        }

        /// <summary>
        /// Asks the default storage cell which grocer supplies the ingredient. It falls back to
        /// DefaultGrocer when there is no storage cell, and leaves the selection unchanged when no
        /// entry is found.
        /// </summary>
        public void ReorderByIngredient(int ingredientItemId)
        {
            StorageCellBehaviour storageCell = BoardStorageManager.Instance.GetDefaultStorageCell();
            GrocerOrderEntry orderEntry = GrocerOrderRegistry.DefaultGrocer;

            if (storageCell != null)
            {
                int grocerItemId = storageCell.GetMoreItemId(ingredientItemId);

                orderEntry = GrocerOrderRegistry.GrocerOrderWithItemId(grocerItemId);
            }

            if (orderEntry != null)
            {
                Initialize(orderEntry.cellId, orderEntry.itemId);
            }
        }
        
        public void ReorderByCellAndItemId(ulong cellId, int itemId)
        {
            Initialize(cellId, itemId);
        }
        
        private void Initialize(ulong cellId, int itemId)
        {
            // The shop index is looked up by item id only.
            this._currentShopIndex = GrocerOrderRegistry.IndexOfGrocerOrder(itemId);
            LoadGrocerModel(this._currentShopIndex);
        }

        public void RefreshModel()
        {
            GrocerOrderRegistry.Initialize();
            _cachedGrocerModels.Clear();
            GrocerOrderEntry defaultGrocer = GrocerOrderRegistry.DefaultGrocer;

            if (defaultGrocer != null)
            {
                Initialize(defaultGrocer.cellId, defaultGrocer.itemId);
            }
        }

        /// <summary>
        /// The storage for the current grocer is identified through the first item in its sorted
        /// list. The result is 0 when there is no model or the list is empty.
        /// </summary>
        public int GetCurrentStorageCount()
        {
            if (CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return 0;
            }

            int firstItemId = CurrentGrocerModel.GrocerItems [0].ItemId;
            return BoardStorageManager.Instance.GetCurrentSpaceUsedForItem (firstItemId);
        }

        public int GetStorageCapacity()
        {
            if(CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return 0;
            }

            int firstItemId = CurrentGrocerModel.GrocerItems[0].ItemId;
            return BoardStorageManager.Instance.GetCapacityForItem(firstItemId);
        }

        public StorageCellBehaviour GetStorageCellBehaviour()
        {
            if(CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return null;
            }

            int firstItemId = CurrentGrocerModel.GrocerItems[0].ItemId;

            int storageType = BoardStorageManager.Instance.GetStorageTypeForItem(firstItemId);
            return BoardStorageManager.Instance.GetStorageCellForType(storageType);
        }

        public bool IsStorageOverCapacity()
        {
            int storageCount = GetCurrentStorageCount();
            int capacity = GetStorageCapacity();
                       
            // With no current model, both values are 0, and 0 >= 0 reports the storage as over
            // capacity.
            return storageCount >= capacity;
        }

        /// <summary>
        /// Returns the cached model for the entry's cell, or creates and caches one. The current
        /// shop index is not changed.
        /// </summary>
        public GrocerElementInventoryModel LoadGrocerModel(int shopIndex)
        {
            GrocerOrderEntry entry = GrocerOrderRegistry.GrocerOrderAtIndex(shopIndex);

            if(entry == null)
            {
                return null;
            }

            if (_cachedGrocerModels.ContainsKey (entry.cellId))
            {
                return _cachedGrocerModels [entry.cellId];
            }

            GrocerElementInventoryModel grocerModelElement = new GrocerElementInventoryModel (entry.cellId, entry.itemId);
            _cachedGrocerModels.Add (entry.cellId, grocerModelElement);

            return grocerModelElement;
        }

        public void OnNextGrocerModel()
        {
            // The bound passed to MathUtils.Wrap is the number of ready shops, not the size of the
            // registry.
            _currentShopIndex = MathUtils.Wrap (_currentShopIndex + 1, 0, NumberOfAvailableShops);
            LoadGrocerModel (_currentShopIndex);
        }

        public void OnPrevGrocerModel()
        {
            _currentShopIndex = MathUtils.Wrap (_currentShopIndex - 1, 0, NumberOfAvailableShops);
            LoadGrocerModel (_currentShopIndex);
        }
    }
}
