using System;
using Belsavel.CellBoard;

namespace Belsavel.Crafting
{
    /// <summary>
    /// Base for a cell's craft model: its cell and the cell's record. OnCellCraftStarted tells
    /// when a craft starts on any cell.
    /// </summary>
    public abstract class CraftModel
    {
        public static event Action<ulong, int> OnCellCraftStarted;

        protected CraftModel(ulong cellId)
        {
            CellId = cellId;
        }

        public ulong CellId { get; private set; }

        protected ICellMessage CellMessage
        {
            get { return SharedBoard.Instance.GetCellById(CellId); }
        }

        internal static void CellCraftStarted(ulong cellId, int craftId)
        {
            if (OnCellCraftStarted != null)
            {
                OnCellCraftStarted(cellId, craftId);
            }
        }
    }
}
