/*
 * Models one grocer shop on the board. It loads the grocer's item data and upgrade model for a
 * cell, and builds the ingredient list from the user's saved per-grocer records. It also answers
 * level, storage and currency checks through the storage and currency managers. Purchase, restock
 * and unlock each run their Can... check first; they then record a change event, spend currency,
 * update GrocerItem state and notify listeners. As upgrade data source and delegate, it consumes
 * parts, logs the upgrade and resets stock before the cell changes, then reloads item data for the
 * cell's new item id.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.UI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Belsavel.Game
{
    [Serializable]
    public class GrocerElementInventoryModel : ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
    {
        /// <summary>
        /// The grocer's own item record. It is null when the id fails to load, and MaxStock,
        /// GrocerType and NpcThumbnail then fall back to 0 or an empty string.
        /// </summary>
        [SerializeField]
        private AppItemMessage _grocerInventoryItem;
        private ulong _cellId;
        private GrocerUpgradeModel _upgradeModel;
        [SerializeField]
        private List<GrocerItem> _grocerItems;

        /// <summary>
        /// These static events are shared by every instance and receive the model that changed.
        /// Starting them with an empty delegate lets them be invoked without a null check.
        /// </summary>
        public static event Action<GrocerElementInventoryModel> GrocerStorageUpdated = delegate { };
        public static event Action<GrocerElementInventoryModel> GrocerModelUpgraded = delegate { };

        private bool _shouldShowUpgradeContainer = true;

        /// <summary>
        /// Only JiggleItemIndex is set here. The cell id, upgrade model and item list stay unset
        /// until serialized fields are filled.
        /// </summary>
        public GrocerElementInventoryModel ()
        {
            this.JiggleItemIndex = -1;
        }

        /// <summary>
        /// Uses the caller's list instead of user data. The GrocerItems setter removes expired
        /// entries from that same list object.
        /// </summary>
        public GrocerElementInventoryModel(List<GrocerItem> grocerItems, ulong cellId, int itemId)
        {
            this.SetupGrocerWithCell(cellId, itemId);
            this.GrocerItems = grocerItems;
            this.JiggleItemIndex = -1;
        }

        /// <summary>
        /// SetupGrocerWithCell must run first, because SetupGrocerItems reads _grocerInventoryItem
        /// to get the grocer type.
        /// </summary>
        public GrocerElementInventoryModel (ulong cellId, int itemId)
        {
            this.SetupGrocerWithCell(cellId, itemId);
            this.SetupGrocerItems(itemId);
            this.JiggleItemIndex = -1;
        }

        public ulong CellId
        {
            get
            {
                return _cellId;
            }
        }
        
        public GrocerUpgradeModel UpgradeModel
        {
            get
            {
                return _upgradeModel;
            }
        }

        public List<GrocerItem> GrocerItems
        {
            get {
                return _grocerItems;
            }

            // Expired entries are removed in place on every assignment, so the list never holds an
            // item IsExpired reports as expired at set time.
            private set {
                this._grocerItems = value;
                this._grocerItems.RemoveAll(IsExpired);
            }
        }
        
        /// <summary>
        /// The method is static so it can be passed as the RemoveAll predicate. It reloads the item
        /// by id and asks its cell board item whether it has expired.
        /// </summary>
        public static bool IsExpired(GrocerItem grocerItem)
        {
            var itemMessage = AppItemList.Instance.LoadById(grocerItem.ItemId);
            return itemMessage.CellBoardItem.IsExpired();
        }

        /// <summary>
        /// MaxStock caps how many units of each ingredient can be bought before a restock. With no
        /// grocer data it is 0.
        /// </summary>
        public int MaxStock
        {
            get
            {
                if (this._grocerInventoryItem == null || this._grocerInventoryItem.GrocerItem == null)
                {
                    return 0;
                }

                return this._grocerInventoryItem.GrocerItem.MaxStock;
            }
        }

        public int GrocerType
        {
            get
            {
                if (this._grocerInventoryItem == null || this._grocerInventoryItem.GrocerItem == null)
                {
                    return 0;
                }

                return this._grocerInventoryItem.GrocerItem.GrocerType;
            }
        }

        public string GrocerName { get; set;}

        public int DisplayOrder
        {
            get
            {
                return this._grocerInventoryItem.GrocerItem.DisplayOrder;
            }
        }

        public bool ShouldShowUpgradeContainer
        {
            get
            {
                return this._shouldShowUpgradeContainer;
            }

            set
            {
                this._shouldShowUpgradeContainer = value;
            }
        }
        
        public string NpcThumbnail
        {
            get
            {
                if (this._grocerInventoryItem == null || this._grocerInventoryItem.GrocerItem == null)
                {
                    return string.Empty;
                }

                // The thumbnail comes from the item ItemUpgradeManager returns as this id's base
                // item, not from the current item. A null result or a failed cast to
                // AppItemMessage gives an empty string.
                AppItemMessage item = Singleton<ItemUpgradeManager>.Instance.BaseItem(this._grocerInventoryItem.ItemId) as AppItemMessage;

                if (item == null)
                {
                    return string.Empty;
                }
                return item.GrocerItem.NpcThumbFileName;
            }
        }
        
        public string ShopHeaderThumbnail
        {
            get
            {
                return this._grocerInventoryItem.GrocerItem.HeaderThumbnail;
            }
        }

        /// <summary>
        /// Returns the latest LastRestockTime + Maturity over all items, or 0 for an empty list.
        /// For example, items restocked at 100 and 250 with maturity 60 give 310. An item never
        /// restocked (time 0) contributes only its maturity.
        /// </summary>
        public long GetTimeAtFullyRestocked()
        {
            long refreshTime = 0;

            for (int i = 0; i < GrocerItems.Count; i++)
            {
                GrocerItem grocerItem = GrocerItems[i];
                long itemRefreshTime = grocerItem.LastRestockTime + grocerItem.Maturity;
                if (refreshTime < itemRefreshTime)
                {
                    refreshTime = itemRefreshTime;
                }
            }
            return refreshTime;
        }

        public int JiggleItemIndex { get; set;}

        /// <summary>
        /// Runs at construction and again after an upgrade, replacing the upgrade model and item
        /// record for the given id. If the record or its grocer data is missing, GrocerName keeps
        /// its previous value.
        /// </summary>
        private void SetupGrocerWithCell(ulong cellId, int itemId)
        {
            this._cellId = cellId;
            this._upgradeModel = new GrocerUpgradeModel(itemId);

            this._grocerInventoryItem = AppItemList.Instance.LoadById(itemId);
            if ((this._grocerInventoryItem == null) || (this._grocerInventoryItem.GrocerItem == null))
            {
                return;
            }
            this.GrocerName = this._grocerInventoryItem.BaseItem.name;
        }
        
        /// <summary>
        /// The user record is keyed by base item id, so every item id with the same base shares one
        /// set of stock records.
        /// </summary>
        private void SetupGrocerItems(int itemId)
        {
            this.GrocerItems = new List<GrocerItem>();

            int baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            var userGrocerMessage = UserGrocerItemDictionary.Instance[baseItemId];

            // On first use, an empty record is created and stored back, so later changes to it
            // persist in the dictionary.
            if(userGrocerMessage == null)
            {
                userGrocerMessage = new UserGrocerMessage();
                UserGrocerItemDictionary.Instance[baseItemId] = userGrocerMessage;
            }

            int grocerType = this._grocerInventoryItem.GrocerItem.GrocerType;
            AppItemMessage[] ingredients = AppItemList.Instance.GetIngredientsForGrocer(grocerType);
            foreach (var item in ingredients)
            {
                var ingredientItemId = item.BaseItem.itemId;
                UserGrocerItemMessage grocerItem = null;
                // Each ingredient gets a saved record, created on demand. Records are created even
                // for expired ingredients, which are then left out of the list.
                if(userGrocerMessage.data.ContainsKey(ingredientItemId))
                {
                    grocerItem = userGrocerMessage.data[ingredientItemId];
                }
                else
                {
                    grocerItem = new UserGrocerItemMessage(ingredientItemId);
                    userGrocerMessage.data[ingredientItemId] = grocerItem;
                }

                if(!item.CellBoardItem.IsExpired())
                {
                    GrocerItem grocerItemController = new GrocerItem(item, grocerItem);
                    GrocerItems.Add(grocerItemController);
                }
            }

            // Sorting with ItemListCompare puts ingredients that are not limited-time first, then
            // orders by level, then by cost.
            this._grocerItems.Sort(ItemListCompare);
        }
    
        public bool IsGrocerItemAlreadyUnlocked(GrocerItem grocerItem)
        {
            return BoardStorageManager.Instance.Model.IsAlreadyPurchasedItem(grocerItem.ItemId);
        }
        
        public int GetIngredientQuantityOwned(GrocerItem grocerItem)
        {
            return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(grocerItem.ItemId);
        }
        
        public bool IsStorageFullForItem(GrocerItem grocerItem)
        {
            return BoardStorageManager.Instance.GetAvailableSpaceForItem(grocerItem.ItemId) <= 0;
        }

        public bool CanAffordRestock(GrocerItem grocerItem)
        {
            // The cost covers the whole stock, because GetRestockingCost multiplies the per-unit
            // cost by MaxStock. It is paid in favor points.
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.GetRestockingCost(MaxStock), CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return true;
            }

            return false;
        }

        public int RestockCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.GetRestockingCost(MaxStock),
                CurrencyManager.CurrencyType.FAVORPOINTS);
        }

        public bool CanAffordPurchase(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.Cost, CurrencyManager.CurrencyType.CASH))
            {
                return true;
            }

            return false;
        }

        public int PurchaseCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.Cost,
                CurrencyManager.CurrencyType.CASH);
        }

        public bool CanAffordUnlockCash(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockCost, CurrencyManager.CurrencyType.CASH))
            {
                return true;
            }

            return false;
        }

        public int UnlockCashCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.UnlockCost,
                CurrencyManager.CurrencyType.CASH);
        }

        /// <summary>
        /// Checks UnlockFavorCost against the favor point balance.
        /// </summary>
        public bool CanAffordUnlockGem(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return true;
            }

            return false;
        }

        public int UnlockGemCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.UnlockFavorCost,
                CurrencyManager.CurrencyType.FAVORPOINTS);
        }

        public bool CanAffordUnlockFood(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockFoodCost, CurrencyManager.CurrencyType.FOOD))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Checks run in order: level, remaining stock, storage space, then cash, stopping at the
        /// first failure. While a restock timer runs, InventoryUsed reads int.MaxValue, so the
        /// stock check fails. For example, MaxStock 5 with 5 used also returns false.
        /// </summary>
        public bool CanPurchaseGrocerItem(GrocerItem grocerItem)
        {
            if (grocerItem.MinLevel > UserInfo.Instance.Level)
            {
                return false;
            }

            if (MaxStock <= grocerItem.InventoryUsed)
            {
                return false;
            }

            BoardStorageManager boardStorageManager = BoardStorageManager.Instance;

            if (boardStorageManager.GetAvailableSpaceForItem(grocerItem.ItemId) <= 0)
            {
                return false;
            }

            if (!this.CanAffordPurchase(grocerItem))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The purchase is stored in board storage before anything is recorded or charged. If
        /// storing fails, no event, charge or stock change happens.
        /// </summary>
        public virtual bool PurchaseGrocerItem(GrocerItem grocerItem)
        {
            if (!this.CanPurchaseGrocerItem(grocerItem))
            {
                return false;
            }

            BoardStorageManager boardStorageManager = BoardStorageManager.Instance;
            bool success = boardStorageManager.StoreBoardItem(grocerItem.ItemId);

            if (!success)
            {
                return false;
            }

            PurchaseIngredientChangeEventMessage purchaseEvent = new PurchaseIngredientChangeEventMessage(this._cellId, grocerItem.ItemId, 1);
            ChangeEventController.Instance.AddChangeEvent(purchaseEvent);

            CurrencyManager.Instance.SpendCurrency(grocerItem.Cost, CurrencyManager.CurrencyType.CASH);

            EventManager.BroadcastEvent(new CollectIngredientEvent(grocerItem.ItemId));

            // Reaching here with a restock time set means the timer has finished, since
            // InventoryUsed did not read int.MaxValue. The saved counter and time are cleared
            // before this purchase is counted.
            if (grocerItem.LastRestockTime > 0)
            {
                grocerItem.InventoryUsed = 0;
                grocerItem.LastRestockTime = 0;
            }
            grocerItem.InventoryUsed += 1;
            
            // Buying the last unit starts the restock timer. For example, with MaxStock 3 the
            // third purchase sets the time to now, after which InventoryUsed reads int.MaxValue
            // until Maturity has passed.
            if (grocerItem.InventoryUsed >= MaxStock)
            {
                grocerItem.LastRestockTime = TimeUtils.Now;
            }

            GrocerStorageUpdated(this);
            return true;
        }

        /// <summary>
        /// Units still remain when MaxStock - InventoryUsed is positive. During a running timer,
        /// the int.MaxValue reading makes the difference negative, for example 5 - 2147483647, so a
        /// restock is allowed.
        /// </summary>
        public bool CanPurchaseRestockGrocerItem(GrocerItem grocerItem)
        {
            if (MaxStock - grocerItem.InventoryUsed > 0)
            {
                return false;
            }

            if (!this.CanAffordRestock(grocerItem))
            {
                return false;
            }

            return true;
        }

        // We can only purchase if the store is empty
        public bool PurchaseRestockGrocerItem(GrocerItem grocerItem)
        {
            if (!this.CanPurchaseRestockGrocerItem(grocerItem))
            {
                return false;
            }

            // The cost is read once, so the event records what is charged.
            int restockingCost = grocerItem.GetRestockingCost(MaxStock);
            PurchaseIngredientSpeedUpChangeEventMessage speedUpEvent = new PurchaseIngredientSpeedUpChangeEventMessage(this._cellId, grocerItem.ItemId, restockingCost);
            ChangeEventController.Instance.AddChangeEvent(speedUpEvent);
            
            // Clearing both the counter and the time makes the item purchasable again at once.
            CurrencyManager.Instance.SpendCurrency(restockingCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            grocerItem.InventoryUsed = 0;
            grocerItem.LastRestockTime = 0;
            
            EventManager.BroadcastEvent(new GainItemEvent(grocerItem.ItemId, 1));
            
            return true;
        }
        
        /// <summary>
        /// Clears the stock counter and restock time of every listed item. It is called from
        /// CellItemWillUpgrade.
        /// </summary>
        private void RestockAllItems()
        {
            for (int i = 0; i < this.GrocerItems.Count; i++)
            {
                GrocerItem item = this.GrocerItems[i];
                item.InventoryUsed = 0;
                item.LastRestockTime = 0;
            }
        }
        
        /// <summary>
        /// Unlocking requires the item to be not yet purchased and all three costs (cash, favor
        /// points and food) to be affordable.
        /// </summary>
        public bool CanUnlockGrocerItem(GrocerItem grocerItem)
        {
            if (this.IsGrocerItemAlreadyUnlocked(grocerItem))
            {
                return false;
            }

            if (!this.CanAffordUnlockCash(grocerItem))
            {
                return false;
            }
            
            if (!this.CanAffordUnlockGem(grocerItem))
            {
                return false;
            }
            
            if (!this.CanAffordUnlockFood(grocerItem))
            {
                return false;
            }
                        
            return true;
        }
        
        public bool UnlockGrocerItem(GrocerItem grocerItem)
        {
            if (!this.CanUnlockGrocerItem(grocerItem))
            {
                return false;
            }

            UnlockIngredientChangeEventMessage unlockEvent = new UnlockIngredientChangeEventMessage(this._cellId, grocerItem.ItemId);
            ChangeEventController.Instance.AddChangeEvent(unlockEvent);
            
            // Marks the item as purchased. IsGrocerItemAlreadyUnlocked then returns true, so
            // CanUnlockGrocerItem blocks a second unlock.
            BoardStorageManager.Instance.Model.AddPurchasedItem(grocerItem.ItemId);
            
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockCost, CurrencyManager.CurrencyType.CASH);
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockFoodCost, CurrencyManager.CurrencyType.FOOD);
            
            // Grants AppConstants.NumRewardedIngredient units into storage. The result of this
            // call is not checked.
            BoardStorageManager.Instance.StoreBoardItem(grocerItem.ItemId, AppConstants.Instance.NumRewardedIngredient, false);

            GrocerStorageUpdated(this);
            
            EventManager.BroadcastEvent(new PurchaseItemEvent(grocerItem.ItemId));
            
            return true;
        }

        /// <summary>
        /// Items that are not limited-time sort before limited-time ones, then by ascending
        /// MinLevel, then by ascending Cost. For example, two level-2 items costing 10 and 5 sort
        /// with the cost-5 item first.
        /// </summary>
        public static int ItemListCompare(GrocerItem x, GrocerItem y)
        {
            if (x.IsLimitedTimeItem && !y.IsLimitedTimeItem)
            {
                return 1;
            }
            if (!x.IsLimitedTimeItem && y.IsLimitedTimeItem)
            {
                return -1;
            }

            if (x.MinLevel > y.MinLevel)
            {
                return 1;
            }
            if (x.MinLevel < y.MinLevel)
            {
                return -1;
            }

            if (x.Cost > y.Cost)
            {
                return 1;
            }
            if (x.Cost < y.Cost)
            {
                return -1;
            }
            return 0;
        }
        
        // Cell Upgrade Data Source
        public bool CanUpgrade(Cell cell)
        {
            // An upgrade needs an available upgrade that is unlocked and has no parts still
            // needed.
            return (this._upgradeModel.HasUpgrade && this._upgradeModel.IsUpgradeUnlocked && !this._upgradeModel.NeedsParts);
        }

        // Cell Upgrade Data Source
        public int UpgradedItemId(Cell cell)
        {
            return this._upgradeModel.UpgradedItem.BaseItem.itemId;
        }
        
        // Cell Upgrade Delegate
        public void CellItemWillUpgrade(Cell cell)
        {
            // If we are upgrading the Grocer, we must have all the required parts in inventory
            this._upgradeModel.UseAllParts();
            
            // The event records the upgraded item id while the cell still holds the current item.
            UpgradeCellChangeEventMessage upgradeEvent = new UpgradeCellChangeEventMessage(cell.CellId, this.UpgradedItemId(cell));
            ChangeEventController.Instance.AddChangeEvent(upgradeEvent);

            // Upgrading resets the stock and timers of every item in the current list.
            this.RestockAllItems();
        }

        // Cell Upgrade Delegate
        public void CellItemUpgraded(Cell cell)
        {
            // Reloads the item record and upgrade model from the cell's new base item id. The
            // GrocerItems list is not rebuilt here.
            this.SetupGrocerWithCell(cell.CellId, cell.CellInfo.BaseCell.itemId);

            GrocerModelUpgraded(this);
        }

        public void UpgradeCellItem()
        {
            Cell cell = CellRegistry.Instance.GetCellById(this._cellId);
            // Passes this model as both the upgrade data source and the upgrade delegate.
            cell.Upgrade(this, this);
        }

        /// <summary>
        /// Adds one notification for each item whose restock timer is still running. The remaining
        /// time is cast to int as the delay.
        /// </summary>
        public List<AppScheduleLocalNotification> GetRestockingNotifications()
        {
            var notifications = new List<AppScheduleLocalNotification>();

            foreach (var grocerItem in GrocerItems)
            {
                if (grocerItem.GetTimeUntilRestock() > 0)
                {
                    notifications.Add(new AppScheduleLocalNotification((int)ExternalNotificationType.GrocersRestockReminder, (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_GROCERY_ARRIVED, (int)grocerItem.GetTimeUntilRestock(), grocerItem.ItemId, "LN:GROCER:ITEM", grocerItem.name));
                }
            }

            return notifications;
        }
    }
}
