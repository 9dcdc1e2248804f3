/*
 * Groups crafts and appliance items by appliance type. AppCraftList only fixes the generic types
 * of BaseCraftList. AppCraftMessageUtil reads the shared AppItemList singleton to find the
 * appliance items of a product's appliance type, and to pick one of them that costs no favor.
 * ApplianceCraftList rebuilds a map from appliance type to a sorted list of crafts each time its
 * filtered craft list reloads.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Crafting;
using ProtoBuf;
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game {
    public class AppCraftList : BaseCraftList<AppCraftMessage, AppCraftList> {
	}
	

	public class AppCraftMessageUtil {
		/// <summary>
		/// Returns null in three cases: the product id is unknown, the product has no
		/// ApplianceItem, or no items exist for its appliance type. Otherwise it returns every
		/// appliance item of that type.
		/// </summary>
		public static AppItemMessage[] GetCraftSourceApplianceItems(int craftProductItemId) {
			if (!Singleton<AppItemList>.Instance.ContainsKey(craftProductItemId)) {
				return null;
			}
			var appItemMessage = Singleton<AppItemList>.Instance[craftProductItemId];
			if (appItemMessage.ApplianceItem == null) {
				return null;
			}
			var applianceType = (int)appItemMessage.ApplianceItem.ApplianceType;
			var applianceItems = Singleton<AppItemList>.Instance.GetApplianceItemsOfType(applianceType);
			// An empty result becomes null, so callers get null for every no-match case.
			if (applianceItems.IsEmpty()) {
				return null;
			}
            return applianceItems;
		}

		/// <summary>
		/// Scans in array order and returns the first item whose favorCost is 0. For favorCosts [5,
		/// 0, 3] it returns the second item; for [5, 3] it falls back to GetFirst.
		/// </summary>
		public static AppItemMessage GetFirstNonFavorItem(AppItemMessage[] messages) {
			for(var i = 0; i < messages.Length; i++) {
                if (messages[i].CellBoardItem.favorCost == 0) {
					return messages[i];
				}
			}
			return messages.GetFirst();
		}
	}

	public class ApplianceCraftList : FilteredCraftList<ApplianceCraftList> {
		/// <summary>
		/// Keys are ApplianceType values cast to int. Each list holds the visible crafts whose
		/// product is an appliance of that type.
		/// </summary>
		private Dictionary<int, List<AppCraftMessage>> _applianceCraftLists = new Dictionary<int, List<AppCraftMessage>>();

        /// <summary>
        /// For an unknown type it returns a fresh empty list that is not stored, so adding to it
        /// does not change the map.
        /// </summary>
        public List<AppCraftMessage> GetCraftListForApplianceType(ApplianceType applianceType) {
			if (_applianceCraftLists.ContainsKey((int)applianceType)) {
				return _applianceCraftLists[(int)applianceType];
			}
			return new List<AppCraftMessage>();
		}
		
		protected override void ReloadData() {
			// Cleared first so that crafts from an earlier filter do not stay after a reload.
			_applianceCraftLists.Clear();
        	foreach(var craft in GetFilteredCraftList()) {
             	if (craft.HasProduct() && craft.IsApplianceCraft()) {
					
					// ignore hidden crafts
					if (craft.isHidden) {
						continue;
					}
					
					// Crafts whose product item cannot be loaded, or is not an appliance, are
					// skipped rather than grouped.
					var appItemMessage = Singleton<AppItemList>.Instance.LoadById(craft.BaseCraft.product.itemId);
					if (appItemMessage == null) {
						continue;
					}
					var applianceMessage = appItemMessage.ApplianceItem;
					if (applianceMessage == null) {
						continue;
					}
					
					var key = (int) applianceMessage.ApplianceType;
					if (!_applianceCraftLists.ContainsKey(key)) {
						_applianceCraftLists.Add(key, new List<AppCraftMessage>());
					}
					_applianceCraftLists[key].Add(craft);
				}
        	}
			
			// Sorts each group with AppCraftMessage's default comparison after all crafts have
			// been added.
			foreach(var sortedList in _applianceCraftLists.Values) {
				sortedList.Sort();
			}
		}
	}
}
