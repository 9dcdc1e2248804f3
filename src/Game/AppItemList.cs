/*
 * Queries over the item catalog inherited from BaseItemList: items by unlock level, an item's
 * cell-board category, ingredients for a grocer, and appliances of a type. Each query is a linear
 * scan of every item.
 */
using System.Linq;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game.OrderBoard;
using Belsavel.Items;

namespace Belsavel.Game {
public class AppItemList : BaseItemList<AppItemMessage, AppItemList> {
	// Returns all the items of the specified level
	public HashSet<AppItemMessage> GetItemsUnlockedForLevel(int level)
	{
		// MinLevel must match exactly, so an item with minLevel 3 is returned for level 3 only,
		// not for level 4.
		var result = new HashSet<AppItemMessage>();

		foreach (AppItemMessage item in Items) {
			if (item.MinLevel == level)
				result.Add(item);
		}

		return result;
	}

	/// <summary>
	/// The first item with a matching itemId wins, and -1 means no item has that id.
	/// </summary>
	public int GetCategoryIdForItemId(int itemId)
	{
		foreach( AppItemMessage item in Items )
		{
			if( item.BaseItem.itemId == itemId )
				return item.CellBoardItem.category;
		}

		return -1;
	}

	public AppItemMessage [] GetIngredientsForGrocer( int grocerType )
	{
		// grocerType is ANDed with each ingredient's IngredientTypeMask, so any shared bit selects
		// the item.
		var result = Data.data.Values
			.Where( item => item.IsIngredientForGrocer( grocerType ) );
		return result.ToArray();
	}

	public AppItemMessage [] GetApplianceItemsOfType( int applianceType )
	{
		var result = Data.data.Values
			.Where( item => item.IsApplianceItemOfType( applianceType ) );
		return result.ToArray();
	}
}
}
