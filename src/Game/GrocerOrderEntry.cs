/*
 * One grocer's slot in the shop ordering: its cell, current and base item ids, and display order.
 * Unlocked is computed live from whether its board cell exists and is ready.
 */
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class GrocerOrderEntry
	{
		public int displayOrder;
		public ulong cellId;
		public int itemId;
		public int baseItemId;
		
		public GrocerOrderEntry(ulong cellId, int itemId, int baseItemId, int displayOrder)
		{
			this.cellId = cellId;
			this.itemId = itemId;
			this.baseItemId = baseItemId;
			this.displayOrder = displayOrder;
		}
		
		public bool unlocked
		{
			get
			{
                ICellMessage cell = SharedBoard.Instance.GetCellById(this.cellId);
                return cell != null && cell.BaseCell.IsReady();
			}
		}
	}
}
