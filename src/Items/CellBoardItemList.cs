using System;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.Items
{
    /// <summary>
    /// The board items of the item catalogue: the entries of the app's item list that have board
    /// data, seen through ICellBoardItemMessage (no copy of the data).
    /// </summary>
    public class CellBoardItemList : Singleton<CellBoardItemList>
    {
        public bool ContainsKey(int itemId)
        {
            return LoadById(itemId) != null;
        }

        /// <summary>The board item, or null when there is none with this id.</summary>
        public ICellBoardItemMessage LoadById(int itemId)
        {
            ICellBoardItemMessage item = AppItemList.Instance.LoadById(itemId);
            return item != null && item.CellBoardItem != null ? item : null;
        }

        public ICellBoardItemMessage this[int itemId]
        {
            get { return LoadById(itemId); }
        }

        /// <summary>The board items whose category is one of the given ones (none for null).</summary>
        public List<ICellBoardItemMessage> GetItemsForCategory(int[] categories)
        {
            return FindAll(board => categories != null && Array.IndexOf(categories, board.category) >= 0);
        }

        public List<ICellBoardItemMessage> GetItemsForCategory(int category, int subCategory)
        {
            return FindAll(board => board.category == category && board.subCategory == subCategory);
        }

        private List<ICellBoardItemMessage> FindAll(Predicate<CellBoardItemMessage> match)
        {
            List<ICellBoardItemMessage> result = new List<ICellBoardItemMessage>();
            foreach (ICellBoardItemMessage item in AppItemList.Instance.Items)
            {
                if (item.CellBoardItem != null && match(item.CellBoardItem))
                {
                    result.Add(item);
                }
            }
            return result;
        }
    }
}
