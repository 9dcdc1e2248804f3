/*
 * Feeds the item list of the current shop category to ShopItemCollectionView and turns cell events
 * into shop actions. RefreshShopItemList swaps in a new list, drops any highlight and reconfigures
 * the view. The collection then pulls counts, fixed 150×180 cells and item data. OnSetupElement
 * builds each ShopItemView's config from the item message, the storage count and the remaining
 * limited time. At most one GameActionHighlightTransform exists at a time, attached to the cell at
 * ShopViewController's InitialItemIndex. It is undone on a list change, on that cell's cleanup, or
 * in Cleanup.
 */
using System;
using System.Collections.Generic;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
namespace Belsavel.Game
{
	public class ShopItemCollectionViewController : ICollectionElementDataProvider<AppItemMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		/// <summary>
		/// Static and public, so a change resizes item cells for every instance.
		/// </summary>
		public static Size cellSize = new Size(150, 180);

		private ShopItemCollectionView _collectionView;
		private List<AppItemMessage> _shopItemList;
		private ShopViewController _shopViewController;
		private GameActionHighlightTransform _highlightAction = null;

		public ShopItemCollectionViewController(ShopItemCollectionView inView, ShopViewController inController)
		{
			_collectionView = inView;
			_shopViewController = inController;
			_shopItemList = null;
		}

		public void RefreshShopItemList(List<AppItemMessage> itemList)
		{
			// Compares references, not contents. Passing the same list instance again does nothing
			// even if its items changed, while a new list with equal items forces a full
			// reconfigure.
			if (_shopItemList != itemList)
			{
				_shopItemList = itemList;

				if (_highlightAction != null)
				{
					// The highlight sits on a cell built for the old list, so it is undone before
					// the view reloads with new data.
					_highlightAction.Undo();
					_highlightAction = null;
				}
				InitializeData();
			}
		}

		private void InitializeData()
		{
			_collectionView.Configure(this);
		}

		public void RefreshElementWithItemId(int itemId)
		{
			// Redraws only the cell holding this item id. Ids not in the list are ignored.
			int indexToRefresh = GetIndexForItemId(itemId);
			if (indexToRefresh != -1)
			{
				_collectionView.ReloadIndex(indexToRefresh);
			}
		}
			
		public void Cleanup()
		{
			// Removes any live highlight. The list and the view references are kept.
			if (_highlightAction != null)
			{
				_highlightAction.Undo();
				_highlightAction = null;
			}
		}

		#region ICollectionViewDataProvider

		public int GetElementsCount()
		{
			if (_shopItemList == null) {
				return 0;
			}
			return _shopItemList.Count;
		}

		public string GetElementName(int index)
		{
			return "ShopItemCell";
		}

		public string GetStandinName(int index)
		{
			return "-------";
		}

		public Size GetElementSize(int index)
		{
			return cellSize;
		}

		public Size GetElementMinSize(int index)
		{
			return cellSize;
		}

		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}

		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}

		#endregion

		#region ICollectionElementCallbackSubscriber

		public void OnSetupElement(ICollectionViewElement element)
		{
			var itemView = element as ShopItemView;
			var itemMessage = GetElementData(element.Index);

			// Read on every setup, so a recycled cell shows the current stored count.
			int amountInStorage = BoardStorageManager.Instance.GetNumberInStorage(itemMessage.ItemId);

			itemView.Configure(new ShopItemViewConfig {
				controller = this,
				itemMessage = itemMessage,
				newBadgeVisible = itemMessage.IsNewInStore,
				featuredBadgeVisible = itemMessage.IsFeatured,
				saleTagVisible = itemMessage.IsOnSale,
				storageAmount = amountInStorage,
				limitedTimeRemainingTime = LimitedTimeRemainingTime(itemMessage)
			});

			//create highlight arrow on this item if needed
			if (_shopViewController.ShowHighlightArrow && element.Index == _shopViewController.InitialItemIndex)
			{
				// Creating the highlight also clears ShowHighlightArrow. After this cell is
				// recycled and the highlight undone, setting it up again does not recreate the
				// highlight.
				if (_highlightAction == null)
				{
					MonoBehaviour item = element as MonoBehaviour;
					_highlightAction = new GameActionHighlightTransform(item.transform, true, 0.0f, Direction.NONE, new Vector3(), true, false);
					_highlightAction.Execute();
					_shopViewController.ShowHighlightArrow = false;
				}
			}
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			var itemView = element as ShopItemView;
			itemView.CleanUp();

			// Cleaning up the initial item's cell removes its highlight, because that cell object
			// is about to be reused.
			if (element.Index == _shopViewController.InitialItemIndex)
			{
				if (_highlightAction != null)
				{
					_highlightAction.Undo();
					_highlightAction = null;
				}
			}
		}
		#endregion

		#region ICollectionElementDataProvider

		public AppItemMessage GetElementData(int index)
		{
			// A null list, or an index at or past the end, yields null.
			if (_shopItemList == null || index >= _shopItemList.Count) {
				return null;
			}
			return _shopItemList[index];
		}
		#endregion

		public void CellTapped(int index)
		{
			AppItemMessage itemMessage = GetElementData(index);
			// Visible items below their placement limit go to ShopViewController by item id.
			// Anything else opens the locked-item dialog, which shows the level that is needed.
			if (itemMessage.IsVisibleInStore() && !itemMessage.PlacedMaxNumberForLevel())
			{
				_shopViewController.OnItemTapped(GetElementData(index).BaseItem.itemId);
			}
			else						//Special Case for shop item is locked
			{
				var lockedViewController = new ShopItemLockedViewController(GetElementData(index));
				ShopItemLockedViewController.Present(lockedViewController);
			}
		}

		private long LimitedTimeRemainingTime(AppItemMessage itemMessage)
		{
			// Returns 0 for items that are not limited-time or have no end time. Otherwise it
			// returns end minus TimeUtils.Now: an end of 1000 with now at 940 gives 60.
			// ShopItemView shows a limited-time item as expired when the value is 0 or negative.
			return (!itemMessage.IsLimitedTimeItem || itemMessage.LimitedTimeEndTime == 0 ? 0L : (itemMessage.LimitedTimeEndTime - TimeUtils.Now));
		}

		public int InitialItemIndex { get { return _shopViewController.InitialItemIndex; } }
		private int GetIndexForItemId(int itemId)
		{
			// A linear scan returns the first matching position, or -1 when the id is absent.
			for(int i = 0; i < _shopItemList.Count; ++i)
			{
				if(itemId == _shopItemList[i].ItemId)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
