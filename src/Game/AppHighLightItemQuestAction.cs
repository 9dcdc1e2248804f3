/*
 * Handles the highLightItem quest command by guiding the player to an item given by id. When no
 * board cell holds the item, the command goes to HighLightItemInMarketAction to open the shop on
 * it. Otherwise an appliance that is not a recipe gets its associated appliance centred and
 * highlighted, and any other item has its cell anchor highlighted and the camera centred on it.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.QuestActions;
using Belsavel.Actions;

namespace Belsavel.Game
{
	public class AppHighLightItemQuestAction : IQuestAction
	{
		private const int INDEX_OF_ITEM_ID = 1;

		public AppHighLightItemQuestAction ()
		{
		}

		public bool Perform(string[] commandComponents)
		{
			// Fewer than two components means there is no id, so the action fails before indexing.
			if( commandComponents.Length <= INDEX_OF_ITEM_ID)
			{
				return false;
			}
			
			int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
			Cell cell = Cell.GetCellWithItemId(itemId);
			if( cell == null )
			{
                // The full component array is forwarded, so the market action parses the same id
                // from index 1.
                var highLightItemInMarketAction = new HighLightItemInMarketAction();
                if (!highLightItemInMarketAction.Perform(commandComponents))
                {
                    return false;
                }
			}
            else
            {

                var item = Singleton<AppItemList>.Instance[itemId];
                if (item.IsAppliance && !item.IsRecipe)
                {
                    var action = new GameActionCenterAndHighlightAssociatedAppliance(itemId);
                    action.Execute();
                }
                else
                {
                    GameActionHighlightTransform highLightAction = new GameActionHighlightTransform(cell.Anchor, true);
                    GameActionCenterCameraOnTransform actionMoveCameraTransform = new GameActionCenterCameraOnTransform(cell.Anchor);
                    highLightAction.Execute();
                    actionMoveCameraTransform.Execute();
                }
			}
			return true;
		}

		public string GetCommand()
		{
			return "highLightItem";
		}

		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
}
