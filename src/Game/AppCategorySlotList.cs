/*
 * Finds the key of the store category slot that holds an item id, or -1. Slots come from the
 * inherited Data.data dictionary, keyed by slot index. A lookup first scans slots that carry an
 * explicit itemIds list. If none matches, it asks AppItemList for the item's cell-board category
 * and scans each slot's category array. A missing Data, an unknown item or no match all give -1.
 */
using System.Collections.Generic;
using Belsavel.Market;

namespace Belsavel.Game
{
public class AppCategorySlotList : BaseCategorySlotList<AppCategorySlotMessage, AppCategorySlotList>
{
    public AppCategorySlotList() {}

    /// <summary>
    /// Slots whose itemIds is null are skipped, and the first slot in enumeration order whose list
    /// contains the id wins.
    /// </summary>
    int GetCategorySlotIndexFromSlotList(int itemId)
    {
        foreach( var slotPair in Data.data )
        {
            var slotMsg = slotPair.Value;
            var hasExplicitSlot = slotMsg.itemIds != null;
            if( hasExplicitSlot == false )
                continue;

            var isInExplicitSlot = slotMsg.itemIds.Contains( itemId );
            if( isInExplicitSlot == false )
                continue;

            return slotPair.Key;
        }

        return -1;
    }

    /// <summary>
    /// When AppItemList has no category for the id (-1), no slot is scanned at all. Otherwise the
    /// first slot whose category array holds that category wins, and slots with a null array are
    /// skipped.
    /// </summary>
    int GetCategorySlotIndexFromItemList(int itemId)
    {
        var categoryId = AppItemList.Instance.GetCategoryIdForItemId( itemId );

        if( categoryId != -1 )
        {
            foreach( var slotPair in Data.data )
            {
                var slotMsg = slotPair.Value;

                if( slotMsg.BaseCategorySlot.category == null )
                    continue;

                var containsCategory = System.Array.IndexOf( slotMsg.BaseCategorySlot.category, categoryId ) >= 0;
                if( containsCategory == false )
                    continue;

                return slotPair.Key;
            }
        }

        return -1;
    }

    /// <summary>
    /// A new list is built on every read, so adding to or removing from it leaves Data untouched,
    /// though its elements are the stored messages themselves.
    /// </summary>
    public ICollection<AppCategorySlotMessage> AppCategorySlots
    {
        get
        {
            ICollection<AppCategorySlotMessage> result = new List<AppCategorySlotMessage>();

            foreach( var message in Data.data.Values )
            {
                result.Add( message );
            }

            return result;
        }
    }

    /// <summary>
    /// Explicit membership beats category matching: an item listed in slot 3 whose category also
    /// sits in slot 1 gets 3.
    /// </summary>
    public int GetCategorySlotIndexForItemId(int itemId)
    {
        if( Data == null )
            return - 1;

        var slotIndex = GetCategorySlotIndexFromSlotList( itemId );
        if( slotIndex != -1 )
            return slotIndex;

        return GetCategorySlotIndexFromItemList( itemId );
    }

};
}
