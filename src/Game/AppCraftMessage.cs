/*
 * Wraps a protobuf craft record (CraftMessage) with bakery category fields and derives gameplay
 * answers from it. These include the product item lookup, yield and income, unlock and task-lock
 * checks against the user level and DiscoveryManager, and ingredient availability from board
 * storage. It also covers the release-time window and prorated fertilize cost. Nearly every member
 * reads through BaseCraft, so _baseCraft must be filled by deserialization or Clone before use.
 * The extension class adds expiry rules: a craft expires when its own nonzero release end time has
 * passed, or when the discovery craft linked to a not-yet-known recipe has expired.
 */
using UnityEngine;
using Belsavel.Crafting;
using Belsavel.Game.UI;
using Belsavel.Game.Mastery;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game {
    [System.Serializable, ProtoContract]
	public class AppCraftMessage : ProtobufMessage, System.IComparable, ICraftMessage
	{
        /// <summary>
        /// Explicit wire name and field number 1. This is the record every derived property reads,
        /// and only protobuf or Clone ever sets it.
        /// </summary>
        [ProtoMember(1, Name="baseCraft")]
        CraftMessage _baseCraft;

        /// <summary>
        /// Protobuf field numbers 2 to 6 are the wire identities of these fields, so renumbering
        /// them breaks data serialized earlier.
        /// </summary>
        [ProtoMember(2)]        
        public int discoveryCraftId = 0;

        [ProtoMember(3)]
        public BakeryCraftCategory productCategory = BakeryCraftCategory.None;

        [ProtoMember(4)]
        public BakeryCraftSubCategory productSubCategory = BakeryCraftSubCategory.None;

        [ProtoMember(5)]
        public bool isHidden = false;

        [ProtoMember(6)]
        public int displayRewardItemId = 0;

        /// <summary>
        /// The category decides which Is...Craft predicate holds. The None default makes all of
        /// them false.
        /// </summary>
        public enum BakeryCraftCategory {
            None = 0,
            HardwarePart = 1,
            Discovery = 2,
            Appliance = 3,
        }

        // for Appliance type
        public enum BakeryCraftSubCategory {
            /// <summary>
            /// A subcategory only counts together with Appliance, so a Spice subcategory under
            /// Discovery makes IsSpiceCraft false.
            /// </summary>
            None = 0,
            Spice = 1,
            MixedIngredient = 2,
        };

        public string Name { 
            get { 
                return BaseCraft.name;
            } 
        }

        public int Maturity { 
            get { 
                return BaseCraft.Maturity;
            } 
        }

        /// <summary>
        /// Looks up the item in AppItemList again on every read, so Yield and Income each repeat
        /// the lookup. Returns null when the craft has no product.
        /// </summary>
        public AppItemMessage ProductItemMessage { 
            get {
                if (HasProduct())
                    return AppItemList.Instance.LoadById(ProductItemId);
                else
                    return null;
            }
        }

        /// <summary>
        /// Bundle size of the product, or 0 when there is no product.
        /// </summary>
        public int Yield {
            get {
                var itemMessage = ProductItemMessage;
                if (itemMessage != null) {
                    return itemMessage.BaseItem.Quantity; // count of item bundle 
                }
                return 0;
            }
        }

        /// <summary>
        /// Not multiplied by Yield: a bundle of 3 with per-item Income 10 still returns 10.
        /// </summary>
        public int Income {
            get {
                var itemMessage = ProductItemMessage;
                if (itemMessage != null) {
                    return itemMessage.CellBoardItem.Income; // income for each item
                }
                return 0;
            }
        }

		public bool IsDiscoveryCraft() {
			return productCategory == BakeryCraftCategory.Discovery;
		}

	    public bool IsHardwarePartCraft() {
			return productCategory == BakeryCraftCategory.HardwarePart;
		}

		public bool IsApplianceCraft() {
			return productCategory == BakeryCraftCategory.Appliance;
		}

		/// <summary>
		/// Spice and mixed-ingredient crafts are also Appliance crafts, so IsApplianceCraft is true
		/// for them as well.
		/// </summary>
		public bool IsSpiceCraft() {
			return productCategory == BakeryCraftCategory.Appliance && productSubCategory == BakeryCraftSubCategory.Spice;
		}

		public bool IsMixedIngredientCraft() {
			return productCategory == BakeryCraftCategory.Appliance && productSubCategory == BakeryCraftSubCategory.MixedIngredient;
		}
        
        /// <summary>
        /// Guards ProductItemId and ProductItemMessage against a missing product.
        /// </summary>
        public bool HasProduct() {
            return BaseCraft.product != null;
        }

        /// <summary>
        /// Falls back to 0 without a product. CraftMasteryDataSource and IsMastery pass this value
        /// on unchanged, so a productless craft queries mastery for item 0.
        /// </summary>
        public int ProductItemId {
            get { 
                if (HasProduct())
                    return BaseCraft.product.itemId;
                else return 0;
            }
        }

        /// <summary>
        /// Three gates checked in order, each able to return false on its own. First, the user
        /// level must reach minLevel (level 5 against minLevel 6 fails before DiscoveryManager is
        /// asked). Second, a task-locked craft needs its CraftKey unlocked. Third, a task-locked
        /// discovery craft blocks the recipe only while the recipe is still unknown.
        /// </summary>
        public bool IsUnlocked() {
            if (Singleton<UserInfo>.Instance.Level < BaseCraft.minLevel)
                return false;

            if (BaseCraft.lockedByTask && !Singleton<UserInfo>.Instance.HasUnlockedItem(BaseCraft.CraftKey))
                return false;

            //only if we havent discovered this recipe do we check the discovery craft we havent discovered
            var discoveryCraft = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(BaseCraft.craftId);
            if (discoveryCraft != null && discoveryCraft.BaseCraft.lockedByTask && !Singleton<DiscoveryManager>.Instance.IsKnownRecipe(BaseCraft.craftId)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Reports the lock flags only. Unlike IsUnlocked, it ignores whether the user already
        /// unlocked the key or knows the recipe, so it can be true for a craft that IsUnlocked
        /// accepts.
        /// </summary>
        public bool IsLockedByTask() {
            if (BaseCraft.lockedByTask) return true;
            var discoveryCraft = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe (BaseCraft.craftId);
			if (discoveryCraft != null && discoveryCraft.BaseCraft.lockedByTask) return true;
			return false;
		}

        /// <summary>
        /// Every part must be covered by the storage count. For example, a part needing 3 with 2
        /// stored fails. An empty parts list passes.
        /// </summary>
        public bool HasIngredients() {
            foreach(CraftPartMessage part in BaseCraft.parts) {
                int itemCount = BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(part.itemId);
                if (itemCount < part.quantity) return false;
            }

            return true;
        }

        /// <summary>
        /// IsUnlocked is evaluated only when the ingredients suffice.
        /// </summary>
        public bool CanCraft() {
            return HasIngredients() && IsUnlocked();
        }

        public CraftMessage BaseCraft { 
            get {
                return _baseCraft;
            } 
        }
        
        /// <summary>
        /// Below FreeFertilizeThreshold the cost is 0. Otherwise the currency converter prorates
        /// the craft's fertilizeCost against Maturity and the remaining time, narrowed to int.
        /// </summary>
        public int FertilizeCost(long timeRemaining) {
            if (timeRemaining < AppConstants.Instance.FreeFertilizeThreshold) {
                return 0;
            }

            return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(this.Maturity, this.BaseCraft.fertilizeCost, (int)timeRemaining, 1);
        }

        /// <summary>
        /// Ordering comes entirely from CraftMessage.CompareTo. An argument that is not an
        /// AppCraftMessage throws InvalidCastException at the cast.
        /// </summary>
        public int CompareTo(object obj) {
            AppCraftMessage other = (AppCraftMessage)obj;
            return BaseCraft.CompareTo(other.BaseCraft);
        }

        /// <summary>
        /// UI selection flag, defaulting to true through its backing field.
        /// </summary>
        public bool IsSelectionEnabled {
            get {
                return _isSelectionEnabled;
            }
            set {
                _isSelectionEnabled = value;
            }
        }

        /// <summary>
        /// isHidden, displayRewardItemId and the cached mastery data source are not copied. The
        /// clone has the defaults for the first two and rebuilds the mastery source lazily.
        /// </summary>
        public AppCraftMessage Clone() {
            AppCraftMessage msg = new AppCraftMessage();
            msg._baseCraft = this.BaseCraft;
            msg.discoveryCraftId = this.discoveryCraftId;
            msg.productCategory = this.productCategory;
            msg.productSubCategory = this.productSubCategory;
            msg.IsSelectionEnabled = this.IsSelectionEnabled;
            return msg;
        }

        /// <summary>
        /// Created on the first read and cached. The ProductItemId at that moment is the one the
        /// view data keeps.
        /// </summary>
        public ICraftMasteryViewData CraftMasteryDataSource
        {
            get
            {
                if (_craftMasteryDataSource == null)
                {
                    _craftMasteryDataSource = new CraftMasteryViewData(ProductItemId);
                }
                return _craftMasteryDataSource;
            }
        }

        private ICraftMasteryViewData _craftMasteryDataSource;

        /// <summary>
        /// Asks ItemMasteryManager on every read; nothing is cached.
        /// </summary>
        public bool IsMastery
        {
            get { return ItemMasteryManager.Instance.HasMasteryInfo(ProductItemId); }
        }

        /// <summary>
        /// A releaseStartTime of 0 means no window, so the craft is always active. Otherwise it is
        /// inactive until now passes the start, and again once a nonzero end is reached. With start
        /// 100 and end 200: now 100 is inactive, 150 is active, and 200 is inactive. With end 0 the
        /// craft stays active after the start.
        /// </summary>
        public bool IsActive
        {
                get
                {
                        long now = TimeUtils.Now;

                        if( BaseCraft.releaseStartTime != 0L )
                        {
                                if( BaseCraft.releaseStartTime >= now ||
                                    ( BaseCraft.releaseEndTime <= now &&
                                      BaseCraft.releaseEndTime != 0L ) )
                                {
                                        return false;
                                }
                        }

                        return true;
                }
        }

        public bool IsLimitedTimeCraft
        {
                get
                {
                        return BaseCraft.isLimitedTimeCraft;
                }
        }

        /// <summary>
        /// 0 means the craft has no end time.
        /// </summary>
        public long ReleaseEndTime
        {
                get
                {
                        return BaseCraft.releaseEndTime;
                }
        }

		/// <summary>
		/// Backing field for IsSelectionEnabled, excluded from serialization.
		/// </summary>
		[System.NonSerialized]
		bool _isSelectionEnabled = true;
    }

    public static class AppCraftMessageExtensions {
        /// <summary>
        /// The release check uses a strict less-than, while IsActive treats end &lt;= now as
        /// inactive. At exactly the end time a craft is therefore inactive but not yet expired.
        /// </summary>
        public static bool IsExpired(this AppCraftMessage msg) {
            if (msg.IsCraftExpiredDueToDiscoveryCraft())
                return true;
            
            if (msg.ReleaseEndTime != 0L &&
                msg.ReleaseEndTime < TimeUtils.Now)
                return true;
            
            return false;
        }
        
        /// <summary>
        /// Can only be true for a recipe that is not itself a discovery craft, is not yet known,
        /// and has a linked discovery craft. That discovery craft's own IsExpired then decides,
        /// which runs the same two-part rule on it.
        /// </summary>
        public static bool IsCraftExpiredDueToDiscoveryCraft(this AppCraftMessage msg) {
            int recipeId = msg.BaseCraft.craftId;
            
            if (Singleton<DiscoveryManager>.Instance.IsDiscoveryCraft(recipeId))
                return false;
            
            if (Singleton<DiscoveryManager>.Instance.IsKnownRecipe(recipeId))
                return false;
            
            var discoveryCraft = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(recipeId);
            
            if (discoveryCraft == null)
                return false;
            
            if (!discoveryCraft.IsExpired())
                return false;
            
            return true;
        }
    }

    /// <summary>
    /// Protobuf-serializable int-to-bool dictionary.
    /// </summary>
    [System.Serializable, ProtoContractTemplate]
    public class DiscoveryDictionaryMessage : ProtobufDictionary<int, bool> {}
}
