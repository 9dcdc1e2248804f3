/*
 * Handles a quest command that points the player at an item of a given category and optional
 * subcategory. Perform parses both numbers and looks for a matching cell on the board. A found
 * cell is highlighted and centred, or its appliance is handed to the appliance action. Otherwise
 * the item is chosen from storage or the cash shop and shown through HighLightItemInMarketAction.
 * The boolean result tells the caller whether anything could be shown.
 */
using System;
using System.Collections.Generic;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Items;
using Belsavel.Actions;
using Belsavel.Core;
using Belsavel.QuestActions;

namespace Belsavel.Game
{
	
	public class AppHighLightItemCategorySubcategoryQuestAction : IQuestAction
	{
		//quest action:highLightItemCategorySubcategory category [subcategory 0]
		private const int kIndexOfCategory = 1;
		private const int kIndexOfSubcategory = 2;
		
		#region IQuestAction implementation
		
		public bool Perform(string[] commandComponents)
		{
			if(commandComponents.Length <= kIndexOfCategory)
			{
				return false;
			}
			// Convert.ToInt32 throws on text that is not a number. Subcategory defaults to 0 when
			// only the category is given, so components {cmd, "3"} give category 3, subcategory 0.
			int category = Convert.ToInt32(commandComponents[kIndexOfCategory]);
			int subcategory = 0;
			if(commandComponents.Length > kIndexOfSubcategory)
			{
				subcategory = Convert.ToInt32(commandComponents[kIndexOfSubcategory]);
			}
			
			Cell cell = Cell.GetCellWithCategory(category, subcategory);
			if(cell == null)
			{
				return HandleItemNotFoundOnBoard(category, subcategory);
			}
			
			return HandleItemFoundOnBoard(cell);
		}
		
		private bool HandleItemFoundOnBoard(Cell cell)
		{
			int itemId = cell.CellInfo.BaseCell.itemId;
			AppItemMessage itemMessage = AppItemList.Instance.LoadById(itemId);
			if(itemMessage == null)
			{
				return false;
			}
			
			//gathering station
			if(itemMessage.IsAppliance && !itemMessage.IsRecipe)
			{
				// Appliances that are not recipes go to the associated-appliance action by item
				// id. Every other item is highlighted, and the camera is centred on the cell's
				// anchor.
				GameActionCenterAndHighlightAssociatedAppliance action	= new GameActionCenterAndHighlightAssociatedAppliance(itemId);
				action.Execute();
			}
			else
			{
				var highlightAction	= new GameActionHighlightTransform(cell.Anchor);
				var centerAction = new GameActionCenterCameraOnTransform(cell.Anchor);
				highlightAction.Execute();
				centerAction.Execute();
			}
			
			return true;
		}
		
		private bool HandleItemNotFoundOnBoard(int category, int subcategory)
		{
			List<ICellBoardItemMessage> itemMessagesOfCategoryAndSubcategory = CellBoardItemList.Instance.GetItemsForCategory(category, subcategory);
			
			//1. try to find an item in storage
			ICellBoardItemMessage itemMessage = null;
			foreach(ICellBoardItemMessage checkItem in itemMessagesOfCategoryAndSubcategory)
			{
				if(BoardStorageManager.Instance.HasItem(checkItem.CellBoardItem.itemId))
				{
					itemMessage = checkItem;
					break;
				}
			}
			
			//2. try to find a cash item with the lowest level
			if(itemMessage == null)
			{
				foreach(ICellBoardItemMessage checkItem in itemMessagesOfCategoryAndSubcategory)
				{
					if(checkItem.CellBoardItem.IsCashItem)
					{
						// Keeps the cash item with the smallest minLevel. On ties the earliest in
						// the list wins, because only a strictly greater stored level is replaced.
						// For levels 5, 3, 3 the first item at level 3 is picked.
						if(itemMessage == null || itemMessage.CellBoardItem.minLevel > checkItem.CellBoardItem.minLevel)
						{
							itemMessage = checkItem;
						}
					}
				}
			}

			if(itemMessage == null)
			{
				return false;
			}
			
			//3. highlight item in shop
			HighLightItemInMarketAction highLightItemInMarketAction = new HighLightItemInMarketAction();
			// Builds a command array in the same shape as quest input: this action's name first,
			// the chosen item id second.
			string[] commands = {GetCommand(), itemMessage.CellBoardItem.itemId.ToString()};
			
			if(!highLightItemInMarketAction.Perform(commands))
			{
				return false;
			}
			
			return true;
		}
		
		public string GetCommand()
		{
			return "highLightItemCategorySubcategory";
		}
		
		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.Shared;
		}
		
		#endregion
	}
}
