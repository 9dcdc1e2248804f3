using System;
using Belsavel.CellBoard;

namespace Belsavel.Crafting
{
    /// <summary>
    /// Base for a cell's harvest model: its cell and the cell's record. CellHarvested tells when a
    /// craft is collected from any cell (cell id, craft id, product item id).
    /// </summary>
    public abstract class HarvestCraftModel
    {
        public static event Action<ulong, int, int> CellHarvested;

        protected HarvestCraftModel(ulong cellId)
        {
            CellId = cellId;
        }

        public ulong CellId { get; private set; }

        protected ICellMessage CellMessage
        {
            get { return SharedBoard.Instance.GetCellById(CellId); }
        }

        internal static void CellCraftHarvested(ulong cellId, int craftId, int productItemId)
        {
            if (CellHarvested != null)
            {
                CellHarvested(cellId, craftId, productItemId);
            }
        }
    }
}
