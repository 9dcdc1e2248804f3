/*
 * Keeps a static map from board cell id to a GrocerOrderEntry for every board cell whose item is a
 * grocer item. The map is filled from the cell registry on first use and kept current by the
 * board's add, remove and initial-fill events. A grocer upgrade refreshes only the stored item id
 * of the matching entry. Lookups by item id first reduce the id to its base item id, so every
 * upgrade level of a grocer matches the same entry. Index-based lookups all go through the sorted
 * GrocerOrderList, so indexes stay consistent between IndexOfGrocerOrder and GrocerOrderAtIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
    public static class GrocerOrderRegistry
    {
        #region Public Methods
        #region Class Constructor
        /// <summary>
        /// Any first touch of the class, including an explicit Initialize call, runs this
        /// constructor first, so the board is scanned and the events are subscribed exactly once.
        /// </summary>
        static GrocerOrderRegistry()
        {
            _grocerOrders = new Dictionary<ulong, GrocerOrderEntry>();
            _isInitialized = false;
            Initialize();
        }

        public static void Initialize()
        {
            // Guards against subscribing the handlers twice, which would make every board event
            // add or remove entries twice.
            if (_isInitialized)
            {
                return;
            }

            // Seeds the map from cells already registered, because the initial-fill event may have
            // fired before this class was touched.
            HandleOnInitialCellsAddedToBoard(CellRegistry.Instance.Cells);
            BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
            BoardManager.OnCellAddedToBoard += HandleOnCellAddedToBoard;
            BoardManager.OnCellRemovedFromBoard += HandleOnCellRemovedFromBoard;

            GrocerElementInventoryModel.GrocerModelUpgraded += OnGrocerModelUpgraded;

            _isInitialized = true;
        }
        #endregion

        #region Callback Functions
        private static void HandleOnCellRemovedFromBoard(Cell cell)
        {
            _grocerOrders.Remove(cell.CellId);
        }

        private static void HandleOnCellAddedToBoard(Cell cell)
        {
            AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(cell.ItemId);
            if (item == null || !item.IsGrocerItem)
            {
                return;
            }

            int baseItemId = Singleton<ItemUpgradeManager>.Instance.BaseItemId(cell.ItemId);
            GrocerOrderEntry entry = new GrocerOrderEntry(cell.CellId, cell.ItemId, baseItemId, item.GrocerItem.DisplayOrder);
            _grocerOrders.Update(cell.CellId, entry);
        }

        /// <summary>
        /// A full rebuild: the map is cleared first so entries of cells no longer on the board do
        /// not survive a reload.
        /// </summary>
        private static void HandleOnInitialCellsAddedToBoard(IEnumerable<Cell> cells)
        {
            _grocerOrders.Clear();
            foreach (Cell cell in cells)
            {
                HandleOnCellAddedToBoard(cell);
            }
        }

        /// <summary>
        /// Only itemId is refreshed from the shared board; baseItemId and displayOrder keep the
        /// values taken when the cell was added, so base-id lookups still find the entry.
        /// </summary>
        private static void OnGrocerModelUpgraded(GrocerElementInventoryModel model)
        {
            GrocerOrderEntry grocerOrder = GrocerOrderWithCellId(model.CellId);
            if (grocerOrder == null)
            {
                return;
            }

            ICellMessage cell = SharedBoard.Instance.GetCellById(grocerOrder.cellId);
            if (cell == null)
            {
                return;
            }

            grocerOrder.itemId = cell.BaseCell.itemId;
        }
        #endregion

        /// <summary>
        /// Returns the position in the sorted GrocerOrderList, or -1 when no entry has the same
        /// base item id. The list is rebuilt and re-sorted on each call.
        /// </summary>
        public static int IndexOfGrocerOrder(int itemId)
        {
            int baseItemId = Singleton<ItemUpgradeManager>.Instance.BaseItemId(itemId);
            List<GrocerOrderEntry> grocerOrders = GrocerOrderList;

            return grocerOrders.FindIndex((grocerOrder) => grocerOrder.baseItemId == baseItemId);
        }

        public static bool ContainsItemId(int itemId)
        {
            return IndexOfGrocerOrder(itemId) >= 0;
        }

        public static GrocerOrderEntry GrocerOrderWithItemId(int itemId)
        {
            int baseItemId = Singleton<ItemUpgradeManager>.Instance.BaseItemId(itemId);
            // Null when no grocer shares the base item id.
            return _grocerOrders.Values.FirstOrDefault((grocerOrder) => grocerOrder.baseItemId == baseItemId);
        }

        /// <summary>
        /// Returns null when no entry has this cell id.
        /// </summary>
        public static GrocerOrderEntry GrocerOrderWithCellId(ulong cellId)
        {
            return _grocerOrders.Values.FirstOrDefault((grocerOrder) => grocerOrder.cellId == cellId);
        }

        /// <summary>
        /// An out-of-range index, including -1 from IndexOfGrocerOrder, yields DefaultGrocer rather
        /// than throwing; that is null when the map is empty.
        /// </summary>
        public static GrocerOrderEntry GrocerOrderAtIndex(int index)
        {
            if (index < 0 || index >= _grocerOrders.Count)
            {
                return DefaultGrocer;
            }

            return GrocerOrderList[index];
        }
        #endregion

        #region Properties
        public static GrocerOrderEntry DefaultGrocer
        {
            get
            {
                // The first entry of the sorted list, so an unlocked entry with the lowest
                // displayOrder when one exists; null when there are no grocers.
                return GrocerOrderList.FirstOrDefault();
            }
        }

        public static List<GrocerOrderEntry> GrocerOrderList
        {
            get
            {
                // LINQ sorting is stable, so the second sort decides the primary order (descending
                // on unlocked, true first for a bool) and displayOrder only breaks ties. Example:
                // A(order 2, unlocked), B(order 1, locked), C(order 3, unlocked) come out as A, C,
                // B.
                return _grocerOrders.Values
                    .OrderBy((grocerOrder) => grocerOrder.displayOrder)
                    .OrderByDescending((grocerOrder) => grocerOrder.unlocked)
                    .ToList();
            }
        }

        #endregion

        #region Private Members
        private static Dictionary<ulong, GrocerOrderEntry> _grocerOrders;
        private static bool _isInitialized;
        # endregion
    }
}
