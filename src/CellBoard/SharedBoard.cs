using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The player's board records: the cell records the app's board hands over, and the player's
    /// expansions (context key "UserExpansions", expansion id → record).
    /// </summary>
    public class SharedBoard : GameContextModel<ProtobufDictionary<int, UserExpansionMessage>, SharedBoard>
    {
        private readonly List<ICellMessage> _cells = new List<ICellMessage>();
        private ProtobufDictionary<int, UserExpansionMessage> _noExpansions;

        protected override string ContextKey
        {
            get { return "UserExpansions"; }
        }

        public IEnumerable<ICellMessage> Cells
        {
            get { return _cells; }
        }

        public ProtobufDictionary<int, UserExpansionMessage> UserExpansions
        {
            get
            {
                if (Data != null)
                {
                    return Data;
                }
                if (_noExpansions == null)
                {
                    _noExpansions = new ProtobufDictionary<int, UserExpansionMessage>();
                }
                return _noExpansions;
            }
        }

        /// <summary>Replaces the cell records with the player's saved ones.</summary>
        public void SetCells(IEnumerable<ICellMessage> cells)
        {
            _cells.Clear();
            _cells.AddRange(cells);
        }

        public void AddCell(ICellMessage cell)
        {
            _cells.Add(cell);
        }

        public void RemoveCell(ulong cellId)
        {
            _cells.RemoveAll(c => c.BaseCell.cellId == cellId);
        }

        /// <summary>An id no record uses yet.</summary>
        public ulong NextCellId()
        {
            return _cells.Count == 0 ? 1UL : _cells.Max(c => c.BaseCell.cellId) + 1UL;
        }

        public ICellMessage GetCellById(ulong cellId)
        {
            return _cells.FirstOrDefault(c => c.BaseCell.cellId == cellId);
        }

        /// <summary>Cells holding the item or another level of its upgrade chain.</summary>
        public ICellMessage[] GetCellsWithItemId(int itemId)
        {
            int baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            return _cells.Where(c => ItemUpgradeManager.Instance.BaseItemId(c.BaseCell.itemId) == baseItemId).ToArray();
        }

        /// <summary>Cells whose base record holds exactly this item.</summary>
        public ICellMessage[] GetCellsWithBaseItemId(int itemId)
        {
            return _cells.Where(c => c.BaseCell.itemId == itemId).ToArray();
        }

        public ICellMessage[] GetCellsWithCraftId(int craftId)
        {
            return _cells.Where(c => c.BaseCell.craftId == craftId).ToArray();
        }
    }
}
