/*
 * Handles the appHighLightGrocerUpgradeQuestAction command by finding the board cell that holds
 * the given item id and opening the grocer view on that cell's reordered shared model. It returns
 * false when the id component is missing, when no cell holds the item, or when the cell has no
 * GrocerShopBehaviour.
 */
using System;
using Belsavel.UI;
using Belsavel.QuestActions;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class AppHighlightGrocerUpgradeQuestAction : IQuestAction
	{
		private const int INDEX_OF_ITEM_ID = 1;

	    public AppHighlightGrocerUpgradeQuestAction()
	    {
	    }
		
		public bool Perform(string[] commandComponents)
		{
			if( commandComponents.Length <= INDEX_OF_ITEM_ID)
			{
				return false;
			}
			
			int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
			Cell cell = Cell.GetCellWithItemId(itemId);
			if( cell == null )
			{
				return false;
			}
			else
			{
                var grocer = cell.GetComponent<GrocerShopBehaviour>();
                if (grocer == null)
                {
                    return false;
                }

                GrocerInventoryModel model = grocer.GetReorderedSharedGrocerModel();
                // The same model instance is passed as both model arguments.
                GrocerViewController viewController = new GrocerViewController(model, model, true);
                GrocerViewController.Present(viewController, ViewPresentation.Immediate);
			}
			return true;
		}
		
		public string GetCommand()
		{
			return "appHighLightGrocerUpgradeQuestAction";
		}
		
		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
}
