/*
 * Tracks discovery crafts and which recipes the player knows. DiscoveryManager caches a map from
 * each craft that a discovery teaches to the discovery craft itself. It builds the map on Awake
 * and rebuilds it whenever a game context update includes the "CraftList" key. Known-recipe flags
 * live in DiscoveryGameContextModel, a dictionary from craft id to bool, although ingredient
 * products count as known without any entry. UnlockCraftIfNecessary resolves the taught craft,
 * checks that it is a discovery and not yet known, sets its flag and broadcasts a DiscoveryEvent.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.CellBoard;
using UnityEngine;
using Belsavel.Events;
using Belsavel.Crafting;
using Belsavel.Game;

namespace Belsavel.Game {
    public class DiscoveryManager : Singleton<DiscoveryManager>
    {
        /// <summary>
        /// Keys are discoveryCraftId values (the craft being taught), and values are the teaching
        /// craft's id. If two discovery crafts teach the same craft, the later one in Crafts order
        /// wins.
        /// </summary>
        private Dictionary<int, int> _discoveryCrafts;

        public int UniqueDiscoveredCraftsCount {
            get {
                return Singleton<DiscoveryGameContextModel>.Instance.UniqueDiscoveryCraftsCount;
            }
        }

        private void Awake() {
            this.RefreshCraftList();
            // Builds the cache before subscribing, so it exists even if no context update ever
            // arrives; OnDestroy removes the handler.
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }
        
        protected override void OnDestroy() {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            base.OnDestroy();
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys) {
            // Updates without the "CraftList" key leave the cache as it is.
            if(updatedKeys.ContainsKey("CraftList")) {
                this.RefreshCraftList();
            }
        }

		// caches crafts that are discoveries
		private void RefreshCraftList() {
			// Replaces the dictionary instead of clearing it, so removed crafts disappear from the
			// cache.
			_discoveryCrafts = new Dictionary<int, int>();
            foreach (var appCraftMessage in Singleton<AppCraftList>.Instance.Crafts) {
				if (appCraftMessage.IsDiscoveryCraft()) {
                    int discoveredCraftId = appCraftMessage.discoveryCraftId;
                    _discoveryCrafts[discoveredCraftId] = appCraftMessage.BaseCraft.craftId;
				}
			}
		}

        public bool IsDiscoveryCraft(int craftId) {
			var appCrafts = Singleton<AppCraftList>.Instance;
            if (!appCrafts.ContainsKey(craftId)) {
				return false;
			}
			var appCraftMessage = appCrafts[craftId];
			return appCraftMessage.IsDiscoveryCraft();
		}
		
		public bool IsKnownRecipe(int craftId) {

			var appCrafts = Singleton<AppCraftList>.Instance;
			var appItems = Singleton<AppItemList>.Instance;
			
			if (!appCrafts.ContainsKey(craftId)) {
				return false;
			}
			
			// Look if the craft is an ingredient
			var appCraftMessage = appCrafts[craftId];
			var productItemId = appCraftMessage.BaseCraft.product.itemId;
			// Ingredient products count as known whether or not the discovery data has an entry
			// for them.
			if (appItems.ContainsKey(productItemId) && appItems[productItemId].IsIngredient) {
				return true;
			} 
			
			// Look if it's stored in the discovery data
			if (!Singleton<DiscoveryGameContextModel>.Instance.ContainsKey(craftId)) {
				return false;
			} 
			// Returns the stored flag, so an entry set to false still counts as unknown.
			return Singleton<DiscoveryGameContextModel>.Instance[craftId];
		}

		public bool IsInProgress(int craftId) {
			var appCrafts = Singleton<AppCraftList>.Instance;
			if (!appCrafts.ContainsKey(craftId)) {
				return false;
			}
			// A craft is in progress when any SharedBoard cell carries its id. Unknown crafts
			// return false without querying the board.
			return Singleton<SharedBoard>.Instance.GetCellsWithCraftId(craftId).Length > 0;
		}
		
		/// <summary>
		/// A craft that is not a discovery is returned as itself. A discovery returns the craft it
		/// teaches. For example, discovery craft 10 with discoveryCraftId 20 yields craft 20, and a
		/// missing craft 20 yields null.
		/// </summary>
		public AppCraftMessage CraftLearnedByDiscovery(int sourceCraftId) {
			var appCrafts = Singleton<AppCraftList>.Instance;
            if (!appCrafts.ContainsKey(sourceCraftId)) {
				return null;
			}
			var appCraftMessage = appCrafts[sourceCraftId];
            if (!this.IsDiscoveryCraft(sourceCraftId)) {
				return appCraftMessage;
			}
			if (!appCrafts.ContainsKey(appCraftMessage.discoveryCraftId)) {
				return null;
			}
			return appCrafts[appCraftMessage.discoveryCraftId];
		}
		
		// Given a CraftId return the Discovery Craft for the knowledge of the CraftId, null if there is no Discovery Craft
		public AppCraftMessage DiscoveryCraftForRecipe(int craftId) {
			// The reverse of CraftLearnedByDiscovery, read from the cache: recipe 20 maps back to
			// discovery craft 10. The answer is stale until the cache is refreshed.
			if (!_discoveryCrafts.ContainsKey(craftId)) {
				return null;
			}
			var craftForDiscovery = _discoveryCrafts[craftId];
			var appCrafts = Singleton<AppCraftList>.Instance;
			if (!appCrafts.ContainsKey(craftForDiscovery)) {
				return null;
			}
			
			return appCrafts.LoadById(craftForDiscovery);
		}

        /* 
         * Unlocks the Craft.  Does not look at discovery records, to accomplish
         * this use UnlockCraftIfNecessary().
         */
        public void UnlockCraft(int craftId) {
            // Writes with no checks at all. The setter drops the write when the model has no data.
            Singleton<DiscoveryGameContextModel>.Instance[craftId] = true;
        }

        /*
         * Given a discoveryCraftId, unlocks the respective Craft if required.
         * 
         * returns true if a craft was unlocked, false if it was already unlocked or
         *  if it is an invalid craft
         */
        public bool UnlockCraftIfNecessary(int discoveryCraftId) {
            AppCraftMessage craftLearned = Singleton<DiscoveryManager>.Instance.CraftLearnedByDiscovery(discoveryCraftId);
            if (craftLearned == null) {
                return false; // doesn't represent a valid discovery
            }
            
            // This check is needed because CraftLearnedByDiscovery returns a non-discovery craft
            // as itself, which would otherwise unlock that craft.
            if (!Singleton<DiscoveryManager>.Instance.IsDiscoveryCraft(discoveryCraftId)) {
                return false; // not a discovery craft
            }
            
            // Checks the taught craft's id, not the discovery id, against known recipes, so
            // ingredients never unlock here.
            if (Singleton<DiscoveryManager>.Instance.IsKnownRecipe(craftLearned.BaseCraft.craftId)) {
            	return false; // recipe as already known, nothing to do
            }
            
            // discovery is new, unlock it and dispatch notification
            Singleton<DiscoveryManager>.Instance.UnlockCraft(craftLearned.BaseCraft.craftId);
            // The event carries the discovery craft's id, not the id of the craft that was
            // unlocked.
            EventManager.BroadcastEvent(new DiscoveryEvent(discoveryCraftId));
            return true;
        }
    }

    public class DiscoveryGameContextModel : GameContextModel<DiscoveryDictionaryMessage, DiscoveryGameContextModel>
    {
       public bool this[int craftId] {
           get {
               // With no data, the getter returns false, the setter does nothing, ContainsKey
               // returns false and the count is 0.
               if (this.Data.data == null) {
                   return false;
               }
               // Indexes without a key check; call ContainsKey first, as IsKnownRecipe does.
               return this.Data.data[craftId];
           }
           set {
               if (this.Data.data == null) {
                   return;
               }
               this.Data.data[craftId] = value;
           }
       }
       public bool ContainsKey(int craftId) {
           if (this.Data.data == null) {
               return false;
           }
           return this.Data.data.ContainsKey(craftId);
       }
       /// <summary>
       /// Counts every stored entry, including any whose flag is false.
       /// </summary>
       public int UniqueDiscoveryCraftsCount {
           get {
               if (this.Data.data == null) {
                   return 0;
               }
               return this.Data.data.Count;
           }
       }
    }
}
