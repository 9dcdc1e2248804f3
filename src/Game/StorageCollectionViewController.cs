/*
 * Feeds the storage item grid. It answers the collection view's questions about count, cell size
 * and per-element data by asking the owning StorageViewController. It also keeps at most one item
 * tooltip open and opens the discard dialog. Selection state is shared between OnSelect and the
 * tooltip dismiss callback, so a selection made while a tooltip is open is replayed once that
 * tooltip is dismissed.
 */
using System;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;

using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Controller providing focused data to a collection view, containing the items in storage.
	/// </summary>
	public class StorageCollectionViewController : ICollectionElementDataProvider<int>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		private StorageCollectionView _view;
		private StorageViewController _storageViewController;

		private StorageToolTipViewController _tooltipController;
		
		/// <summary>
		/// These three fields hold a selection that arrived while a tooltip was still open;
		/// OnStorageToolTipDismissed consumes them.
		/// </summary>
		private bool _deselectAndSelect;
		private ICollectionViewElement _selectedElement;
		private RectTransform _selectedElementTransform;

		/// <summary>
		/// Cached from the storage controller on each ShowView, so OnSetupElement uses the setting
		/// as it was at the last Configure.
		/// </summary>
		private bool _showDiscard;

		public StorageCollectionViewController(StorageCollectionView inView, StorageViewController inController)
		{
			_view = inView;
			_storageViewController = inController;
		}

		#region ICollectionViewDataProvider implementation

		public String GetItemThumbnail(Int32 itemId)
		{
			return _storageViewController.GetItemThumbnail(itemId);
		}

		public String GetItemName(Int32 itemId)
		{
			return _storageViewController.GetItemName(itemId);
		}

		public Int32 GetNumberInStorage(Int32 itemId)
		{
			return _storageViewController.GetNumberInStorage(itemId);
		}

		public String GetMoreItemThumbnail(Int32 itemId)
		{
			return _storageViewController.GetMoreItemThumbnail(itemId);
		}

		public String GetMoreItemName(Int32 itemId)
		{
			return _storageViewController.GetMoreItemName(itemId);
		}


		/// <summary>
		/// After a successful discard the grid is reconfigured so that counts and the element total
		/// match the new contents.
		/// </summary>
		public bool DiscardItem(Int32 itemId, Int32 amount)
		{
			if (_storageViewController.DiscardItem(itemId, amount))
			{
				if (_view != null)
				{
					_view.Configure(this);
				}
				return true;
			}
			return false;
		}

		public static void Present(StorageCollectionViewController controller)
		{
			controller.ShowView();
		}

		#endregion
		
		#region interface

		public void Refresh()
		{
			ShowView();
		}

		private void ShowView()
		{
			_showDiscard = _storageViewController.IsDiscardingEnabled;

			_view.Configure(this);
		}

		public void OnDiscardItemTapped(Int32 itemId, Int32 amount)
		{
			StorageDiscardViewController.Present(new StorageDiscardViewController(this, itemId, amount), ViewPresentation.Immediate);
		}

		#endregion
		#region ICollectionViewDataProvider implementation

		public void OnSelect(ICollectionViewElement element, RectTransform elementTransform)
		{
			if (_tooltipController == null)
			{
				// The dismiss callback clears _tooltipController and replays any selection queued
				// in the else branch.
				_tooltipController = new StorageToolTipViewController(GetElementData(element.Index), elementTransform, this, OnStorageToolTipDismissed);
				StorageToolTipViewController.Present(_tooltipController);
				_deselectAndSelect = false;
			}
			else
			{
				_deselectAndSelect = true;
				_selectedElement = element;
				_selectedElementTransform = elementTransform;
			}
		}

		void OnStorageToolTipDismissed()
		{
			_tooltipController = null;

			if (_deselectAndSelect)
			{
				// Replays the queued selection. Because _tooltipController was just cleared,
				// OnSelect opens a new tooltip and resets _deselectAndSelect to false, so this
				// does not repeat.
				OnSelect(_selectedElement, _selectedElementTransform);
			}
			else
			{
				// With nothing queued, the EventSystem's current selection is cleared so no
				// element stays marked as selected.
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
			}
		}

		public void OnDeselect()
		{
			if (_tooltipController != null)
			{
				_tooltipController.DismissToolTip();
			}
		}

		private bool IsLimitedTimeItem(Int32 itemId)
		{
			AppItemMessage itemInfo = AppItemList.Instance.LoadById(itemId);
			return itemInfo.IsLimitedTimeItem;
		}

		private bool IsSeasonalItem(Int32 itemId)
		{
			return BoardStorageManager.Instance.GetStorageTypeForItem(itemId) == BoardStorageManager.StorageType.Seasonal;
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			var itemId = GetElementData(element.Index);
			var storageCollectionItemView = element as StorageCollectionItemView;
			bool isLimitedTime = IsLimitedTimeItem(itemId);
			bool isSeasonal = IsSeasonalItem(itemId);

			// The delete button shows only when discarding is enabled and the item is not in
			// seasonal storage, so a seasonal item never shows it even with discarding on.
			storageCollectionItemView.Configure(new StorageCollectionItemViewConfig()
			{
				itemId = itemId,
				thumbnail = GetItemThumbnail(itemId),
				amount = GetNumberInStorage(itemId),
				isLimitedTimeItem = isLimitedTime,
				isSeasonalItem = isSeasonal,
				showDeleteButton = _showDiscard && BoardStorageManager.Instance.GetStorageTypeForItem(itemId) != BoardStorageManager.StorageType.Seasonal,
				controller = this,
			});
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
		}

		/// <summary>
		/// The element count is the storage's total item count, and each index maps to an item id
		/// through GetElementData.
		/// </summary>
		public int GetElementsCount()
		{
			return _storageViewController.CurrentTotalItemCount;
		}

		public string GetElementName(int index)
		{
			return "StorageItemCell";
		}

		public string GetStandinName(int index)
		{
			return "----------";
		}

		public Size GetElementSize(int index)
		{
			// Width and height both come from the layout's cellSize, so every element has the same
			// size; the flexible sizes below are 0.
			var size = _view.Layout.cellSize;
			return new Size(size.x, _view.Layout.cellSize.y);
		}

		public Size GetElementMinSize(int index)
		{
			var size = _view.Layout.cellSize;
			return new Size(size.x, _view.Layout.cellSize.y);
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
		public int GetElementData(int index)
		{
			return _storageViewController.GetItemIdFromIndex(index);
		}
	}
}
