using Belsavel.Core;
using Belsavel.Market;
using System.Collections.Generic;
using Belsavel.Items;
using System.Linq;
using System;
using Belsavel.CellBoard;

namespace Belsavel.Game {

public static class ShopItemListExtensions {
	/// <summary>
	/// Slot 0 is the featured slot, which also gets items newly unlocked at the current level.
	/// </summary>
	private const int kFeaturedCategory = 0;

	#region Public API
	// Returns the shop items for the given Store category index. If this item has an explicit list
	// of items then it will return that, otherwise it will return all items whos category
	// matches one of the categories in the category slot..
	public static List< AppItemMessage > GetShopItemsForCategorySlot(this AppCategorySlotList _slotList, int category )
	{
		List< AppItemMessage > itemMessages = GetItemsForCategorySlot(_slotList, category );

		if( category == kFeaturedCategory ){
			itemMessages.AddRange( GetAdditionalItemsUnlockedAtCurrentLevelList( itemMessages ) );
		}

		return itemMessages;
	}

	// Similar to the above but will additionally sort the items with items on top that are on sale.
	public static List<AppItemMessage> GetSortedShopItemsForCategorySlot(this AppCategorySlotList _slotList, int category) {
		return ShopItemSorter.GetSortedShopItemsForCategorySlot( _slotList, category );
	}

	public static bool IsFeaturedItem( this AppCategorySlotList _slotList, AppItemMessage itemMessage ) {
		// Rebuilds the full featured list on every call, including board storage lookups.
		return _slotList.GetFeaturedItems().Contains( itemMessage );
	}

	public static int GetItemIndex( this AppCategorySlotList _slotList, int category, int itemId ) {
		// The index is taken from the sorted list, so it matches display order and is -1 when the
		// item is absent.
		var itemMessages = _slotList.GetSortedShopItemsForCategorySlot( category );
		for (int i = 0; i < itemMessages.Count; i++) {
			if (itemMessages[i].ItemId == itemId) {
				return i;
			}
		}
		return -1;
	}

	public static List< AppItemMessage > GetFeaturedItems( this AppCategorySlotList _slotList )
	{
		return _slotList.GetShopItemsForCategorySlot( kFeaturedCategory );
	}
	#endregion

	#region Private Methods
	private static List< AppItemMessage > GetItemsForCategorySlot( this AppCategorySlotList _slotList, int category ) {
		List< AppItemMessage > result = new List<AppItemMessage>();

		if( !_slotList.ContainsKey( category ) )
			return result;

		var categorySlot = _slotList[category];

		// An empty explicit list behaves like a missing one and falls back to category matching.
		if( categorySlot.itemIds != null && categorySlot.itemIds.Count > 0 )
		{
			// Slot has an explicit list of items
			foreach( var itemId in categorySlot.itemIds )
			{
				var item = AppItemList.Instance.LoadById( itemId );
				// Ids that fail to load are skipped, not added as null.
				result.AddIfNotNull(item);
			}
		}
		else
		{
			// Slot finds items by category
            var items = CellBoardItemList.Instance.GetItemsForCategory(categorySlot.BaseCategorySlot.category);

			foreach( var cellBoardItem in items )
			{
				var item = AppItemList.Instance.LoadById( cellBoardItem.CellBoardItem.itemId );
				result.AddIfNotNull(item);
			}
		}

		// Results pass through the market filter for both lookup paths.
		return FilterOutNonMarketItems(result);
	}

	private static List<AppItemMessage> GetAdditionalItemsUnlockedAtCurrentLevelList(IEnumerable<AppItemMessage> items) {
		// Don't include additional unlocked items at level 1 because they regularly come after the player is level 2
		if( UserInfo.Instance.Level <= 1 ){
			return new List<AppItemMessage>();
		}

		// Find which items are already in the featured list
		var itemIds = new HashSet<int>();
		foreach( var item in items ) {
			itemIds.Add( item.ItemId);
		}

		// Create a list of all the category IDs in the category slots
		var categoryIds = new HashSet<int>();
		foreach( var categorySlot in AppCategorySlotList.Instance.AppCategorySlots ) {
			// Throws when any slot has a null category array, unlike the slot lookup, which skips
			// such slots.
			foreach( var category in categorySlot.BaseCategorySlot.category ) {
				categoryIds.Add( category );
			}
		}

		// Load all the item message that are unlocked at this level
		var itemMessages = AppItemList.Instance.GetItemsUnlockedForLevel(UserInfo.Instance.Level);

		// Create another list of items to add to the featured list
		// This should contain all of the items unlocked now that exist in categories that are in the category slots
		// But it shouldn't contain items that have been added (which would likely be the new item)
		var extraItems = new List<AppItemMessage>();
		foreach( var item in itemMessages ) {
			// Skips items already listed and items whose category no slot shows, so nothing is
			// duplicated.
			if( !itemIds.Contains( item.ItemId ) && categoryIds.Contains( item.CellBoardItem.category )){
				extraItems.Add( item );
			}
		}

		return FilterOutNonMarketItems( extraItems );
	}
		
	private static List<AppItemMessage> FilterOutNonMarketItems(List<AppItemMessage> itemList ) {
		var itemListOut = new List<AppItemMessage>();
		foreach( var itemMsg in itemList ) {
			// Doors never appear in market lists.
			if( itemMsg.IsDoor )
				continue;

			// Ignore Loot items that we don't own
			if( itemMsg.CellBoardItem.IsLoot && BoardStorageManager.Instance.HasItem(itemMsg.ItemId) == false )
				continue;

			itemListOut.Add( itemMsg );
		}
		return itemListOut;
	}
	#endregion

}
}
