using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's board cells (context key "Board", a list of cell records), handed to the
    /// SharedBoard when loaded and whenever the key is updated, and the game's queries over them.
    /// </summary>
    public class AppBoard : GameContextModel<List<AppCellMessage>, AppBoard>
    {
        protected override string ContextKey
        {
            get { return "Board"; }
        }

        private void Awake()
        {
            LoadCells();
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
        }

        protected override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
            base.OnDestroy();
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey(ContextKey))
            {
                LoadCells();
            }
        }

        private void LoadCells()
        {
            SharedBoard.Instance.SetCells(Data != null ? Data.Cast<ICellMessage>() : Enumerable.Empty<ICellMessage>());
        }

        /// <summary>
        /// The board's records as app records; a plain record (a new placement) is replaced by an
        /// app record around it, so its framework part stays the same object.
        /// </summary>
        private IEnumerable<AppCellMessage> Cells
        {
            get
            {
                SharedBoard board = SharedBoard.Instance;
                foreach (ICellMessage plain in board.Cells.Where(c => !(c is AppCellMessage)).ToArray())
                {
                    board.RemoveCell(plain.BaseCell.cellId);
                    board.AddCell(new AppCellMessage(plain.BaseCell));
                }
                return board.Cells.OfType<AppCellMessage>();
            }
        }

        private IEnumerable<AppCellMessage> CellsWhere(System.Func<AppItemMessage, bool> predicate)
        {
            return Cells.Where(c =>
            {
                AppItemMessage item = AppItemList.Instance.LoadById(c.BaseCell.itemId);
                return item != null && predicate(item);
            });
        }

        public AppCellMessage[] GetGrocerCells()
        {
            return CellsWhere(item => item.IsGrocerItem).ToArray();
        }

        public AppCellMessage[] GetApplianceCells()
        {
            return CellsWhere(item => item.IsAppliance && !item.IsRecipe).ToArray();
        }

        /// <summary>The first appliance whose type is one of the mask's bits; null when none.</summary>
        public AppCellMessage GetCellWithApplianceType(int typeMask)
        {
            return CellsWhere(item => item.IsAppliance && !item.IsRecipe && ((int)item.ApplianceItem.ApplianceType & typeMask) != 0).FirstOrDefault();
        }

        public AppCellMessage GetCellById(ulong cellId)
        {
            return Cells.FirstOrDefault(c => c.BaseCell.cellId == cellId);
        }
    }
}
