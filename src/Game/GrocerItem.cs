/*
 * Pairs an ingredient's static item data with the user's saved stock record for one grocer. Stock
 * state is driven by the restock timer: while LastRestockTime + Maturity lies in the future,
 * InventoryUsed reads int.MaxValue so the item appears sold out. Once the timer has passed it
 * reads 0 until a purchase clears the record. GetRestockingCost prices skipping the remaining
 * wait.
 */
using Belsavel.Core;
using Belsavel.Items;
using System;
using UnityEngine;

namespace Belsavel.Game
{
    [Serializable]
    public class GrocerItem
    {
        public string name;

        /// <summary>
        /// This is the same object stored in the user's grocer dictionary, so setters here change
        /// the saved data.
        /// </summary>
        [SerializeField]
        private UserGrocerItemMessage _grocerItem;
        [SerializeField]
        private AppItemMessage _item;

        private bool _isSelectionEnabled = true;

        public GrocerItem(AppItemMessage item, UserGrocerItemMessage grocerItem)
        {
            this._item = item;
            this._grocerItem = grocerItem;
            name = this._item.BaseItem.name;
        }

        public int ItemId
        {
            get {
                return this._item.BaseItem.itemId;
            }
        }

        public long LastRestockTime
        {
            get
            {
                return this._grocerItem.lastRestockTime;
            }

            set
            {
                this._grocerItem.lastRestockTime = value;
            }
        }

        /// <summary>
        /// Order matters: a running timer wins over a finished one, and only when no restock time
        /// is set is the stored counter returned.
        /// </summary>
        public int InventoryUsed
        {
            get
            {
                if(GetTimeUntilRestock() > 0)
                {
                    return int.MaxValue;
                }

                if (LastRestockTime > 0)
                {
                    return 0;
                }

                return this._grocerItem.inventoryUsed;
            }

            set
            {
                this._grocerItem.inventoryUsed = value;
            }
        }

        public int MinLevel
        {
            get
            {
                return _item.CellBoardItem.minLevel;
            }
        }
        
        public int Maturity
        {
            get
            {
                return this._item.IngredientItem.BuildMaturity;
            }
        }

        public int Cost
        {
            get
            {
                return this._item.CellBoardItem.sellingPrice;
            }
        }

        public int FavorCost
        {
            get 
            {
                return this._item.IngredientItem.BuildFertilizeCost;
            }
        }

        public int UnlockCost
        {
            get
            {
                return this._item.UnlockCost;
            }
        }

        public int UnlockFavorCost
        {
            get
            {
                return this._item.UnlockFavorCost;
            }
        }

        public int UnlockFoodCost
        {
            get
            {
                return this._item.UnlockFoodCost;
            }
        }

        public bool IsUnlocked
        {
            get
            {
                return this._item.IsUnlocked;
            }
        }

        public bool IsSelectionEnabled
        {
            get
            {
                return this._isSelectionEnabled;
            }

            set
            {
                this._isSelectionEnabled = value;
            }
        }
        
        public bool IsLimitedTimeItem
        {
            get
            {
                return this._item.IsLimitedTimeItem;
            }
        }
        
        public string Thumbnail
        {
            get
            {
                return this._item.CellBoardItem.thumbnail;
            }
        }
        
        /// <summary>
        /// For example, maturity 600, restocked at 1000 and now 1300 give 300. A never-restocked
        /// item (time 0) gives 0 once now exceeds the maturity.
        /// </summary>
        public long GetTimeUntilRestock()
        {
            long timeLeft = Convert.ToInt64(this.Maturity) + this.LastRestockTime - TimeUtils.Now;
            return timeLeft <= 0 ? 0 : timeLeft;
        }
        
        /// <summary>
        /// Equals the current time when the item has never been restocked.
        /// </summary>
        public long RestockTimeElapsed
        {
            get {
                return TimeUtils.Now - this.LastRestockTime;
            }
        }
        
        /// <summary>
        /// The cost is 0 unless both the favor cost and the maturity are positive; otherwise it is
        /// the prorated cost times maxStock. For example, FavorCost 60, maturity 600, restocked at
        /// 1000 and now 1300 give ceil(0.1 × 300) = 30 per unit, or 150 for maxStock 5.
        /// </summary>
        public int GetRestockingCost(int maxStock)
        {
            int restockCost = this.FavorCost;
            int maturity = this.Maturity;
            if (restockCost > 0 && maturity > 0)
            {
                return this.ProratedFertilizeCost(maturity, restockCost, this.LastRestockTime, TimeUtils.Now, 1) * maxStock;
            }
            return 0;
        }
        
        private int ProratedFertilizeCost(int maturity, int baseFertilizeCost, long lastRestockTime, long now, long timeInterval)
        {
            // A restock time in the future gives 0. After the maturity has passed, the time left
            // is negative and the final Max clamps the cost to 0.
            double timeSinceRestock = now - lastRestockTime;
            if (timeSinceRestock < 0)
            {
                return 0;
            }

            if (timeInterval <= 0)
            {
                return 1;
            }
            
            double fertilizeTimeLeft = maturity - timeSinceRestock;
            // With an interval of 1, this splits the base cost evenly over each unit of maturity.
            int totalIncrements = Mathf.CeilToInt((float)maturity / timeInterval);
            if(totalIncrements == 0)
            {
                return 0;
            }
            float costPerIncrement = (float)baseFertilizeCost / totalIncrements;
            float remainingCost = costPerIncrement * ((float)fertilizeTimeLeft / timeInterval);
            return Mathf.Max(0, Mathf.CeilToInt(remainingCost));
        }
    }
}
