/*
 * Handles the highLightItemInMarket command by opening the shop at an item's slot. The id at
 * component 1 is mapped first to a category panel index and then to the item's index within that
 * panel.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.QuestActions;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class HighLightItemInMarketAction : IQuestAction
	{
		private const int INDEX_OF_ITEM_ID = 1;
		
		public HighLightItemInMarketAction()
		{
		}
		
		public bool Perform(string[] commandComponents)
		{
			if( commandComponents.Length <= INDEX_OF_ITEM_ID)
			{
				return false;
			}
			
			int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
			int panelIndex = Singleton<AppCategorySlotList>.Instance.GetCategorySlotIndexForItemId(itemId);
			int itemIndex = Singleton<AppCategorySlotList>.Instance.GetItemIndex(panelIndex, itemId);
			
			// Either lookup returning -1 means the item was not placed, so the shop is not opened
			// and the action fails.
			if( panelIndex == -1 || itemIndex == -1)
			{
				return false;
			}
			else
			{
                var shopController = new ShopViewController(panelIndex, itemIndex, true);
                ShopViewController.Present(shopController, ViewPresentation.Immediate);
			}
			
			return true;
		}
		
		public string GetCommand()
		{
			return "highLightItemInMarket";
		}
		
		public  QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
}
