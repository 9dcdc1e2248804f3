/*
 * Keeps one shared map from cell id to cell object. Cells register themselves when set up with a
 * nonzero id, and lookups skip entries whose Unity object has been destroyed.
 */
using System.Collections.Generic;

namespace Belsavel.CellBoard
{
    /// <summary>The cell objects on the board, by cell id.</summary>
    public class CellRegistry
    {
        private static readonly CellRegistry s_instance = new CellRegistry();
        private readonly Dictionary<ulong, Cell> _cells = new Dictionary<ulong, Cell>();

        public static CellRegistry Instance
        {
            get { return s_instance; }
        }

        /// <summary>The live cells (destroyed ones drop out).</summary>
        public IEnumerable<Cell> Cells
        {
            get
            {
                // Walks a copy of the values, so cells may register or unregister while a caller
                // loops. Destroyed cells equal null under Unity's equality and are skipped.
                foreach (Cell cell in new List<Cell>(_cells.Values))
                {
                    if (cell != null)
                    {
                        yield return cell;
                    }
                }
            }
        }

        public void Register(Cell cell)
        {
            // A later cell with the same id replaces the earlier one.
            _cells[cell.CellId] = cell;
        }

        public void Unregister(Cell cell)
        {
            Cell current;
            // Removes the entry only if it is this very cell, so a replaced cell going away does
            // not drop its successor.
            if (_cells.TryGetValue(cell.CellId, out current) && current == cell)
            {
                _cells.Remove(cell.CellId);
            }
        }

        public Cell GetCellById(ulong cellId)
        {
            Cell cell;
            return _cells.TryGetValue(cellId, out cell) && cell != null ? cell : null;
        }
    }
}
