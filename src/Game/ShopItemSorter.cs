/*
 * Orders the items of one category slot for display in the shop. Items that are visible and under
 * their placement limit sort first, ranked by sale, then featured, then DisplayOrder. The rest
 * follow, ranked by locked before unlocked, then lower MinLevel, then featured, then DisplayOrder.
 * The static helper builds a one-off sorter, and the instance method sorts the list from
 * GetShopItemsForCategorySlot and returns that same list.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class ShopItemSorter
	{
		private AppCategorySlotList _slotList;

		public ShopItemSorter(AppCategorySlotList slotList)
		{
			_slotList = slotList;
		}

		public static List<AppItemMessage> GetSortedShopItemsForCategorySlot(AppCategorySlotList slotList, int category)
		{
			ShopItemSorter sorter = new ShopItemSorter(slotList);
			return sorter.GetSortedShopItemsForCategorySlot(category);
		}

		public List<AppItemMessage> GetSortedShopItemsForCategorySlot(int category)
		{
			List<AppItemMessage> shopItems = _slotList.GetShopItemsForCategorySlot(category);

			// Caches "visible and at its limit" once per item id, so comparisons do not recompute
			// PlacedMaxNumberForLevel. A duplicate ItemId in the list makes Add throw.
			Dictionary<int, bool> maxedCache = new Dictionary<int, bool>();
			for (int i = 0; i < shopItems.Count; i++) {
				AppItemMessage item = shopItems[i];
				maxedCache.Add(item.ItemId, item.IsVisibleInStore() && item.PlacedMaxNumberForLevel());
			}

			List<AppItemMessage> featuredItems = _slotList.GetFeaturedItems();

			shopItems.Sort(new Comparer(maxedCache, featuredItems));
			return shopItems;
		}

		private class Comparer : IComparer<AppItemMessage>
		{
			private Dictionary<int, bool> _maxedItems;
			private List<AppItemMessage> _featuredItems;

			public Comparer(Dictionary<int, bool> maxedItems, List<AppItemMessage> featuredItems)
			{
				_maxedItems = maxedItems;
				_featuredItems = featuredItems;
			}

			public int Compare(AppItemMessage msg1, AppItemMessage msg2)
			{
				// An item not visible in the store counts as unavailable without consulting the
				// cache. Otherwise the cached flag decides.
				bool maxedOut1 = !msg1.IsVisibleInStore() || _maxedItems[msg1.ItemId];
				bool maxedOut2 = !msg2.IsVisibleInStore() || _maxedItems[msg2.ItemId];

				if (maxedOut1 != maxedOut2) {
					// false sorts before true, so available items come before unavailable ones.
					return maxedOut1.CompareTo(maxedOut2);
				}

				if (maxedOut1) {
					return CompareUnavailableItems(msg1, msg2);
				}

				return CompareAvailableItems(msg1, msg2);
			}

			private int CompareUnavailableItems(AppItemMessage msg1, AppItemMessage msg2)
			{
				if (msg1.IsUnlocked != msg2.IsUnlocked) {
					// false sorts first, so locked items precede unlocked ones. Ties then go to
					// the lower MinLevel.
					return msg1.IsUnlocked.CompareTo(msg2.IsUnlocked);
				}

				if (msg1.MinLevel != msg2.MinLevel) {
					return msg1.MinLevel.CompareTo(msg2.MinLevel);
				}

				bool msg1Featured = _featuredItems.Contains(msg1);
				bool msg2Featured = _featuredItems.Contains(msg2);

				if (msg1Featured != msg2Featured) {
					// The operands are swapped so featured items come first. List.Contains uses
					// the item type's default equality.
					return msg2Featured.CompareTo(msg1Featured);
				}

				return msg1.DisplayOrder.CompareTo(msg2.DisplayOrder);
			}

			private int CompareAvailableItems(AppItemMessage msg1, AppItemMessage msg2)
			{
				bool msg1IsOnSale = msg1.IsOnSale;
				bool msg2IsOnSale = msg2.IsOnSale;

				if (msg1IsOnSale != msg2IsOnSale) {
					// The swapped operands put items on sale ahead of the rest.
					return msg2IsOnSale.CompareTo(msg1IsOnSale);
				}

				bool msg1Featured = _featuredItems.Contains(msg1);
				bool msg2Featured = _featuredItems.Contains(msg2);

				if (msg1Featured != msg2Featured) {
					return msg2Featured.CompareTo(msg1Featured);
				}

				return msg1.DisplayOrder.CompareTo(msg2.DisplayOrder);
			}
		}
	}
}
