/*
 * Owns one storage dialog for a storage cell. It exposes the cell's counts, capacity and upgrade
 * state and presents the dialog through the presentation manager. Once the view begins showing, it
 * builds the item grid controller and the pooled parts-needed rows. Discards, buy-all and upgrades
 * go to the cell behaviour, and on success Refresh reconfigures the parts rows, the view and the
 * grid together. Hiding removes the currency HUD state and closes any tooltip; dismissal clears
 * the pool, undoes the optional highlight and unsubscribes.
 */
using System;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.JalneLio;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Key interface for storage, allowing presentation and interconnection with the rest of the UI in the dialog.
	/// </summary>
	public class StorageViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{		
		/// <summary>
		/// Sent as the view detail on purchase tracking when buy-all lacks currency.
		/// </summary>
		private const string kTrackingViewDetail = "Upgrade";

		private StorageView _storageView;


		private StorageCellBehaviour _behaviour;

		private RectTransform _partsContainer;
		private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;

		private StorageCollectionViewController _storageCollectionViewController;

		private bool _shouldHighlight;

		private Actions.GameActionHighlightTransform _highlightAction;

		/// <summary>
		/// Static and initialised with an empty delegate, so it can be raised without a null check.
		/// Every handler added through OnStorageClosed hears closes from any storage dialog.
		/// </summary>
		static event Action _onStorageClosed = delegate { };

		public StorageViewController(StorageCellBehaviour behaviour)
		{
			_behaviour = behaviour;
			// Both constructors create the pool with this controller as its delegate; the second
			// also turns on the upgrade-button highlight.
			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
		}
		
		public StorageViewController(StorageCellBehaviour behaviour, bool shouldShowHighlightArrow)
		{
			_behaviour = behaviour;
			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
			_shouldHighlight = shouldShowHighlightArrow;
		}
		
		#region external storage state

		public static event Action OnStorageClosed
		{
			add { _onStorageClosed += value; }
			remove { _onStorageClosed -= value; }
		}

		public bool IsDiscardingEnabled
		{
			get { return _behaviour.IsDiscardingEnabled; }
		}

		public int CurrentStorageCount
		{
			get { return _behaviour.CurrentStorageCount; }
		}

		public int StorageCapacity
		{
			get { return _behaviour.GetCapacity(); }
		}

		public int CurrentTotalItemCount
		{
			get { return _behaviour.CurrentTotalItemCount; }
		}

		public bool NeedsParts
		{
			get { return _behaviour.NeedsParts; }
		}

		public bool NeedsOnlyCurrency
		{
			get { return _behaviour.PartsForUpgrade.NeedsOnlyCurrency; }
		}

		public int BuyAllCost
		{
			get { return _behaviour.BuyAllCost; }
		}

		public bool HasUpgrade
		{
			get { return _behaviour.HasUpgrade; }
		}

		public int UpgradeCapacity
		{
			get { return _behaviour.UpgradeCapacity; }
		}

		public int UpgradeIncreaseCapacity
		{
			get { return UpgradeCapacity - StorageCapacity; }
		}

		#endregion
		#region Item data

		public int GetNumberInStorage(int itemId)
		{
			return _behaviour.GetNumberInStorage(itemId);
		}

		public int GetItemIdFromIndex(int index)
		{
			return _behaviour.GetItemIdFromIndex(index);
		}

		public string GetItemThumbnail(int itemId)
		{
			return _behaviour.GetItemThumbnail(itemId);
		}

		public string GetItemName(int itemId)
		{
			return _behaviour.GetItemName(itemId);
		}

		public string GetMoreItemThumbnail(int itemId)
		{
			return _behaviour.GetMoreItemThumbnail(itemId);
		}

		public string GetMoreItemName(int itemId)
		{
			return _behaviour.GetMoreItemName(itemId);
		}

		public bool DiscardItem(int itemId, int amount)
		{
			if (_behaviour.DiscardItem(itemId, amount))
			{
				Refresh();
				return true;
			}
			return false;
		}

		#endregion
		#region Presentation

		public static void Present(StorageViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}

		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageDialog", delegate(Dialog dialog)
			{
                // Pushes the currency HUD state on creation; OnViewHideBegin removes it again.
                HUDStack.Instance.Push(HUDStack.State.Currency);
				_storageView = dialog.GetComponent<StorageView>();
				_storageView.Configure(this);
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

				if(_shouldHighlight)
				{
					// Must run after Configure, because the target is whichever upgrade button
					// Configure made active. It is undone in OnViewDismiss.
					_highlightAction = new Actions.GameActionHighlightTransform(_storageView.GetUpgradeButtonTransform(), true, 0f);
					_highlightAction.Execute();
				}

				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		private void Refresh()
		{
			// Does nothing until ShowView has created the dialog, so actions taken before then
			// only change the behaviour.
			if (_storageView == null)
			{
				return;
			}

			_partsNeededViewControllerPool.Refresh();

			_storageView.Configure(this);

			if (_storageCollectionViewController != null)
			{
				_storageCollectionViewController.Refresh();
			}
		}

		public void OnViewHideBegin(GameObject view)
		{
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.Remove(HUDStack.State.Currency);
            }
			// Closes any open item tooltip. The collection controller exists once OnViewShowBegin
			// has run PresentStorageCollectionView.
			_storageCollectionViewController.OnDeselect();
		}

		public void OnViewDismiss(GameObject view)
		{
			_partsNeededViewControllerPool.Clear();
			ViewPresentationManager.Instance.Remove(ShowView);

			if (_highlightAction != null)
			{
				_highlightAction.Undo();
				_highlightAction = null;
			}

			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		#endregion

		#region IViewControllerPoolDelegate implementation

		public PartsNeededItemViewController MakePoolableViewController(int index)
		{
			// Each pooled row is built for the part at the same index of PartsForUpgrade, inside
			// the container passed to InitializeItemViews.
			return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForUpgrade[index], "PartsNeededItemCell");
		}

		public void RefreshPoolableViewController(PartsNeededItemViewController viewController, int index)
		{
			viewController.Part = _behaviour.PartsForUpgrade[index];
			viewController.Refresh();
		}

		public int PoolCount
		{
			get
			{
				return _behaviour.PartsForUpgrade.Count;
			}
		}

		#endregion

		#region interface

		public void PresentStorageCollectionView(StorageCollectionView collectionView)
		{
			_storageCollectionViewController = new StorageCollectionViewController(collectionView, this);
			StorageCollectionViewController.Present(_storageCollectionViewController);
		}

		public void InitializeItemViews(RectTransform partsContainer)
		{
			_partsContainer = partsContainer;
			// The container is set before the pool refreshes, because the rows the pool makes, one
			// per part, are built inside it.
			_partsNeededViewControllerPool.Refresh();
		}

		public void OnBuyAllTapped()
		{
			if (_behaviour.BuyAllParts())
			{
				Refresh();
				return;
			}

			// Only reached when buy-all fails. The missing amount and the tracking data, if any is
			// found, go to the not-enough-gems dialog, which is presented either way.
			int missingGems = _behaviour.BuyAllPartsCurrencyMissing;
			JalneLioIAPTrackData iapTrackData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
			if (iapTrackData != null)
			{
				iapTrackData.ViewDetail = kTrackingViewDetail;
				iapTrackData.TargetItemId = _behaviour.Cell.ItemId;
			}

			NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(missingGems, iapTrackData), ViewPresentation.Immediate);

		}
		
		public void OnUpgradeStorageTapped()
		{
			if (_behaviour.UpgradeStorage())
			{
				Refresh();
			}
		}

		public void OnShowPartInfo()
		{
			PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
		}

		public void OnCloseTapped()
		{
			_storageView.GetComponent<Dialog>().Hide();
			// The static close event is raised from this tap handler, after the hide is requested.
			_onStorageClosed();
		}

		#endregion
	}
}
