/*
 * A protobuf-serialized store item built from optional sub-messages (base, cell board, appliance,
 * ingredient, grocer, part, order board), plus unlock costs, display order and a per-level limit
 * table. Type predicates read these sub-messages, and a null sub-message means the item lacks that
 * role. Limit methods use the upgrade chain's base item from ItemUpgradeManager. They combine its
 * maxAllowed with its itemLimits table and compare the result with UserInfo's level and the count
 * placed on SharedBoard. Equality and hashing use ItemId alone, so collections treat two messages
 * with the same id as one item.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game.OrderBoard;
using Belsavel.Items;
using Belsavel.Loot;


namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class AppItemMessage : ProtobufMessage, ICurrencyPurchasable, ICellBoardItemMessage, IItemMessage
{
    /// <summary>
    /// Each ProtoMember Name drops the leading underscore, so schema names differ from the C# field
    /// names, while tag numbers fix the binary layout.
    /// </summary>
    [SerializeField]
    [ProtoMember(1, Name = "baseItem")]
    private ItemMessage _baseItem;

    [SerializeField]
    [ProtoMember(2, Name = "cellboardItem")]
    private CellBoardItemMessage _cellboardItem;

    [SerializeField]
    [ProtoMember(3, Name = "applianceItem")]
    private ApplianceItemMessage _applianceItem;

    [SerializeField]
    [ProtoMember(4, Name = "ingredientItem")]
    private IngredientItemMessage _ingredientItem;

    [SerializeField]
    [ProtoMember(5, Name = "grocerItem")]
    private GrocerItemMessage _grocerItem;

    [ProtoMember(6, Name = "unlockCost")]
    private int _unlockCost;

    [ProtoMember(7, Name = "unlockFavorCost")]
    private int _unlockFavorCost;

    [ProtoMember(8, Name = "unlockFoodCost")]
    private int _unlockFoodCost;

    /// <summary>
    /// Maps a user level to the shop limit reached at that level. It is read only from the chain
    /// base item, in LimitForLevel and NextLevelForLimitChange.
    /// </summary>
    [ProtoMember(9)]
    public IntToIntDictionaryMessage itemLimits;

    [ProtoMember(10, Name = "partItem")]
    private PartItemMessage _partItem;

    [ProtoMember(11, Name = "orderBoardItem")]
    private OrderBoardItemMessage _orderBoardItem;

    [ProtoMember(12, Name = "displayOrder")]
    private int _displayOrder;

    [ProtoMember(13, Name = "isRotateable")]
    private bool _isRotatable = false;

    public AppItemMessage() {}

    public static AppItemMessage LoadById(int itemId)
    {
        return AppItemList.Instance.LoadById(itemId);
    }

    public ItemMessage BaseItem { get { return _baseItem; } }
    public CellBoardItemMessage CellBoardItem { get { return _cellboardItem; } }
    public ApplianceItemMessage ApplianceItem { get { return _applianceItem; } }
    public IngredientItemMessage IngredientItem { get { return _ingredientItem; } }
    public GrocerItemMessage GrocerItem { get { return _grocerItem; } }
    public int UnlockCost { get { return _unlockCost; } }
    public int UnlockFavorCost { get { return _unlockFavorCost; } }
    public OrderBoardItemMessage OrderBoardItem { get { return _orderBoardItem; } }
    public bool IsRotatable { get { return _isRotatable; } }
    public PartItemMessage PartItem { get { return _partItem; } }
    public int UnlockFoodCost { get { return _unlockFoodCost; } }
    public int DisplayOrder { get { return _displayOrder; } }
    /// <summary>
    /// These predicates dereference CellBoardItem and so need it present; among them, only
    /// IsStoreItem checks it for null.
    /// </summary>
    public int MinLevel { get { return CellBoardItem.minLevel; } }
    public int ItemId { get { return BaseItem.itemId; } }

    public bool IsAppliance { get { return ApplianceItem != null; } }
    public bool IsGrocerItem { get { return GrocerItem != null; } }
    public bool IsCustomer { get { return CellBoardItem.category == (int)CellBoardItemMessage.Category.CUSTOMER_NPC; } }
    public bool IsOnSale { get { return CellBoardItem.IsOnSale; } }
    public int PresaleCost { get { return CellBoardItem.presaleCost; } }
    public bool IsRecipe { get { return CellBoardItem.category == (int)CellBoardItemMessage.Category.RECIPE; } }
    public bool IsConstructablePart { get { return CellBoardItem.category == (int)CellBoardItemMessage.Category.KITCHEN_BUILD_PARTS; } }
    public bool IsOrderBoardItem { get { return OrderBoardItem != null; } }
    public bool IsLoot { get { return CellBoardItem.IsLoot; } }
    /// <summary>
    /// An appliance whose type is Expresso counts as a drink here even when it is a recipe, unlike
    /// in IsApplianceItemOfType.
    /// </summary>
    public bool IsDrink { get { return IsAppliance && ApplianceItem.ApplianceType == ApplianceType.Expresso; } }

    /// <summary>
    /// These compare against the private Category enum at the bottom of this class, not
    /// CellBoardItemMessage.Category. A door is a WallDeco with subCategory 2, so IsWallDeco is
    /// also true for doors.
    /// </summary>
    public bool IsGround { get { return CellBoardItem.category == (int)Category.Ground; } }
    public bool IsWall { get { return CellBoardItem.category == (int)Category.Wall; } }
    public bool IsDoor { get { return CellBoardItem.category == (int)Category.WallDeco && CellBoardItem.subCategory == (int)Subcategory.Door; } }
    public bool IsWallDeco { get { return CellBoardItem.category == (int)Category.WallDeco; } }
    public bool IsTable { get { return CellBoardItem.category == (int)Category.Tables; } }
    public bool IsChair { get { return CellBoardItem.category == (int)Category.Chair; } }
    public bool IsIngredient { get { return IngredientItem != null; } }

    public bool HasSeen { get { return SeenFlagManager.HasSeen(BaseItem.itemId.ToString(), SeenFlagType.Item); } }
    /// <summary>
    /// Items at level 0 or 1 count as default, so IsNewInStore never flags them.
    /// </summary>
    public bool IsDefault { get { return MinLevel <= 1; } }

    /// <summary>
    /// An item is new when it is above level 1, visible in the store and not yet marked seen under
    /// its item id string in SeenFlagManager.
    /// </summary>
    public bool IsNewInStore       { get { return !IsDefault && this.IsVisibleInStore() && !HasSeen; } }
    /// <summary>
    /// Each read rebuilds the featured slot's item list (slot key 0) and tests membership, which
    /// Equals makes a comparison by ItemId.
    /// </summary>
    public bool IsFeatured { 
    	get { return AppCategorySlotList.Instance.IsFeaturedItem(this); }
    }

    /// <summary>
    /// Recipes, ingredients, grocer items, customers and build parts are excluded. Loot items stay
    /// only when visible in the store, and all other items pass whatever their visibility.
    /// </summary>
    public bool IsStoreItem
    {
        get
        {
            return !(CellBoardItem == null) &&
                    !IsRecipe &&
                    !IsIngredient &&
                    !IsGrocerItem &&
                    !IsCustomer &&
                    !IsConstructablePart &&    
                    (!IsLoot || this.IsVisibleInStore());
        }
    }

    public bool IsGrocerItemOfType( int grocerType )
    {
        return this.IsGrocerItem && this.GrocerItem.GrocerType == grocerType;
    }

    public bool IsApplianceItemOfType( int applianceType )
    {
        if( IsAppliance == false )
            return false;

        // Exclude recipe items because sometimes they have appliance messages that say they're expresso machines
        if( IsRecipe == true )
            return false;

        // The enum is cast to int so callers can pass raw type codes, as GetApplianceItemsOfType
        // does.
        return (int)(ApplianceItem.ApplianceType) == applianceType;
    }

    public bool IsIngredientForGrocer( int grocerType )
    {
        // A mask of 6 matches grocerType 2, 4 or 6 but not 1.
        return IngredientItem != null && (IngredientItem.IngredientTypeMask & grocerType) > 0;
    }

    // Returns the shop limit count for this item per level.
    // If the requested level is 0, it will return the base shop limit count.
    public int LimitForLevel(int userLevel)
    {
        // Limits come from the first item in the upgrade chain, so every upgrade of one item
        // shares one limit. With maxAllowed 2 and itemLimits {3:4, 5:6}, level 4 gives max(2,4)=4
        // and level 6 gives 6, and no entry can lower the limit.
        var chainBaseItem = (AppItemMessage)ItemUpgradeManager.Instance.BaseItem(BaseItem.itemId);
        var limit        = chainBaseItem.CellBoardItem.maxAllowed;
        var itemLimitMsgs = chainBaseItem.itemLimits;
        if (itemLimitMsgs != null)
        {
            var itemLimits = itemLimitMsgs.data;
            foreach (var itemMsg in itemLimits)
            {
                if (userLevel >= itemMsg.Key)
                    limit = Math.Max(limit, itemMsg.Value);
            }
        }
        else
        {
            // Without a table, a maxAllowed of 0 means unlimited (int.MaxValue). With a table, 0
            // stays 0 unless an entry at or below the level raises it.
            if (limit == 0)
                limit = int.MaxValue;
        }

        return limit;
    }

    // Returns the next level above the current one at which the limit increases.
    public int NextLevelForLimitChange()
    {
        var level = UserInfo.Instance.Level;
        // Before the item unlocks, its unlock level is reported as the next change.
        if( level < MinLevel )
            return MinLevel;
        
        // int.MaxValue is the result when no later level raises the limit, including when there is
        // no table.
        var nextLevel = int.MaxValue;
        var chainBaseItem = (AppItemMessage)ItemUpgradeManager.Instance.BaseItem(BaseItem.itemId);
        var itemLimitMsgs = chainBaseItem.itemLimits;
        if (itemLimitMsgs != null)
        {
            var itemLimits = itemLimitMsgs.data;
            var oldLimit   = LimitForLevel(level);
            foreach (var itemMsg in itemLimits)
            {
                if (itemMsg.Key <= level)
                    continue;

                // Takes the lowest level above the current one whose entry beats the current
                // limit. At level 4 with limit 4 and entries {5:6, 7:5, 9:8}, level 5 is chosen,
                // whatever the table's order.
                if (itemMsg.Value > oldLimit && itemMsg.Key < nextLevel)
                    nextLevel = itemMsg.Key;
            }
        }
        return nextLevel;
    }

    // Returns if the user has the max amount of items for the current level.
    public bool PlacedMaxNumberForLevel()
    {
        var level         = UserInfo.Instance.Level;
        var limit         = LimitForLevel(level);
        // Counts the board cells holding this item's base item id. An unlimited item
        // (int.MaxValue) never reaches its limit.
        var currentItemsPlaced = SharedBoard.Instance.GetCellsWithBaseItemId(BaseItem.itemId).Length;

        return currentItemsPlaced >= limit;
    }

    public override bool Equals(object y)
    {
        // Messages are equal whenever their ItemId matches, which lets List.Contains and HashSet
        // match items by id.
        return y is AppItemMessage && ItemId == (y as AppItemMessage).ItemId;
    }
    public override int GetHashCode()
    {
        return ItemId.GetHashCode();
    }

    /// <summary>
    /// An item is unlocked once the player's level reaches minLevel, or else when UserInfo records
    /// an explicit unlock under the item id string.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            // Check player's level > item minLevel
            if( _cellboardItem.minLevel <= UserInfo.Instance.Level )
                return true;
            else
                return UserInfo.Instance.HasUnlockedItem(_baseItem.itemId.ToString());
        }
    }

    /// <summary>
    /// Currency type and cost both come from the cell-board sub-message.
    /// </summary>
    public CurrencyManager.CurrencyType GetCurrencyType() {
        return CellBoardItem.GetCurrencyType();
    }

    public int GetCurrencyCost() {
        return CellBoardItem.GetCurrencyCost();
    }

    public bool IsLimitedTimeItem { get { return CellBoardItem.isLimitedTimeItem; }}

    public long LimitedTimeEndTime { get { return CellBoardItem.releaseEndTime; }}

    /// <summary>
    /// Private numeric category codes, used only by the ground, wall, door, wall-deco, table and
    /// chair predicates above.
    /// </summary>
    private enum Category
    {
        // Kitchen
        Appliances = 20,     // Ovens, stoves, expresso machines, etc
        Counters = 30,
        Tables = 40,
        Chair = 50,

        // Deko
        GroundDeco = 60,
        WallDeco = 70,
        Ground = 80,
        Wall = 90,
    }
    private enum Subcategory
    {
        // Walldeco
        Door = 2,
    }
}
}
