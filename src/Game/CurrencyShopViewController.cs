/*
 * Runs the currency shop dialog. It tracks whether the coin or gem tab is active, builds that
 * tab's package list, and supplies one CurrencyShopItemViewController per slot through a pool that
 * uses this object as its delegate. Coin packages come synchronously from AppCoinPackageList; gem
 * packages come from the store in a callback. A purchase runs OnPurchasePressed,
 * HandlePurchasePending and item.Purchase, then one of three callbacks, each ending in
 * HandlePurchaseComplete. A success also shows a confirmation, and when it finishes the
 * coin-flight animation starts from the tapped cell to the HUD.
 */
using System;
using Belsavel.CurrencyShop;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Game
{
	public class CurrencyShopViewController : ICurrencyShopItemDataSource, ICurrencyShopDelegate, IViewControllerPoolDelegate<CurrencyShopItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		private CurrencyShopView _shopView;

		/// <summary>
		/// Set before each purchase because the callbacks receive only a message. It locates the
		/// tapped cell and the animation's start afterwards.
		/// </summary>
		private int _lastPurchaseAttemptedIndex;

		private Vector3 _lastPurchaseItemViewPosition;

		private List<GameObject> _itemViews;

		private List<ICurrencyShopItem> _currencyShopItemList;

		private ViewControllerPool<CurrencyShopItemViewController> _currencyShopItemViewControllerPool;

		public bool ShowingGems { get; private set; }

		public CurrencyShopViewController(bool openToGems)
		{
			ShowingGems = openToGems;
			_currencyShopItemViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
		}

		public static void Present(CurrencyShopViewController controller, ViewPresentation type)
		{
			// ShowView is pushed as a method group, and OnViewDismiss removes the same method from
			// the manager.
			ViewPresentationManager.Instance.Push(controller.ShowView, type, 0.0f);
		}

		public void ShowView()
		{
			Belsavel.UI.Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();
			ViewManagerRegistry.MainViewManager.Create("CurrencyShopDialog", delegate(Belsavel.UI.Dialog dialog)
			{
				// Paired with the Remove of the same HUD state in OnViewDismiss.
				HUDStack.Instance.Push(HUDStack.State.Hidden);
				_shopView = dialog.GetComponent<CurrencyShopView>();
				// Configure runs before Show, so the view already has its controller when the
				// show-begin event asks for cells.
				_shopView.Configure(this);

				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public CurrencyShopItemViewController MakePoolableViewController(int index)
		{
			// A slot past the end of the package list gets a null item, which the cell turns into
			// an empty placeholder. Example: 5 packages in 6 slots leave index 5 without a
			// package.
			ICurrencyShopItem item = (index < _currencyShopItemList.Count) ? _currencyShopItemList[index] : null;

			// Only the last slot uses the special prefab; with 6 slots that is index 5.
			bool isSpecialCell = (index == _itemViews.Count - 1);
			string prefabName;

			if (ShowingGems)
			{
				if (isSpecialCell)
				{
					prefabName = "CurrencyShopGemSpecialCell";
				}
				else
				{
					prefabName = "CurrencyShopGemCell";
				}

			}
			else 
			{
				if (isSpecialCell)
				{
					prefabName = "CurrencyShopCoinSpecialCell";
				}
				else
				{
					prefabName = "CurrencyShopCoinCell";
				}
			}

			return new CurrencyShopItemViewController(_itemViews[index], this, this, item, prefabName, ShowingGems, index);
		}

		public void RefreshPoolableViewController(CurrencyShopItemViewController viewController, int index)
		{
			//Intentionally left blank
		}

		public int PoolCount
		{
			get { return _itemViews.Count; }
		}

		public int BonusAmount(int itemIndex)
		{
			if (itemIndex >= _currencyShopItemList.Count)
			{
				return 0;
			}
			ICurrencyShopItem first = _currencyShopItemList.GetFirst();
			ICurrencyShopItem current = _currencyShopItemList[itemIndex];
			// The bonus is the reward beyond what the first list item's reward-per-price rate
			// would give. Example: the first item gives 100 reward for price 1, and the current
			// item gives 550 for price 5, so 550 - 5 * 100 = 50. Indexes outside the list give 0.
			return (int)Mathf.Round(current.RewardAmount - (current.Price * ((float)first.RewardAmount / first.Price)));
		}

		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove(HUDStack.State.Hidden);
			ViewPresentationManager.Instance.Remove(ShowView);

			_currencyShopItemViewControllerPool.Clear();
			view.GetComponent<Belsavel.UI.Dialog>().UnsubscribeToViewEvents(this);
		}

		public void InitializeItemViews(List<GameObject> itemViews)
		{
			// Clears the pool before taking the new slot list, since PoolCount reports the size of
			// _itemViews.
			_currencyShopItemViewControllerPool.Clear();
			_itemViews = itemViews;
			this.PresentCurrencyItemViewControllers();
		}

		private void PresentCurrencyItemViewControllers()
		{
			if (ShowingGems)
			{
				PresentGemItemViewControllers();
			}
			else
			{
				PresentCoinItemViewControllers();
			}
		}

		private void PresentCoinItemViewControllers()
		{
			_currencyShopItemList = MakeCoinPackageList();
			_currencyShopItemViewControllerPool.Refresh();
		}

		private void PresentGemItemViewControllers()
		{
			// Gem packages come from the store asynchronously. Until the callback runs, the item
			// list and the cells keep their previous contents. A store failure switches the dialog
			// to the error panel. An answer that arrives after the player went back to the coin tab
			// is dropped.
			StoreProductManager.Instance.RequestStoreProductList(delegate(IStoreProduct[] productList)
			{
				if (!ShowingGems)
				{
					return;
				}
				_currencyShopItemList = MakeFavorPackageList(productList);
				_currencyShopItemViewControllerPool.Refresh();
			}, delegate
			{
				if (ShowingGems)
				{
					_shopView.ShowError();
				}
			}, false);
		}

		private List<ICurrencyShopItem> MakeCoinPackageList()
		{
			List<ICurrencyShopItem> list = new List<ICurrencyShopItem>();
			
			foreach (AppCoinPackageMessage appCoinPackageMessage in AppCoinPackageList.Instance.CoinPackages)
			{
				list.Add(new AppCoinPackage(appCoinPackageMessage));
			}

			// Sorted by ascending price, so slot order and the first item used by BonusAmount both
			// follow price.
			list.Sort(delegate(ICurrencyShopItem itemA, ICurrencyShopItem itemB)
			{
				return itemA.Price.CompareTo(itemB.Price);
			});

			return list;
		}

		private List<ICurrencyShopItem> MakeFavorPackageList(IStoreProduct[] storeProductList)
		{
			List<ICurrencyShopItem> list = new List<ICurrencyShopItem>();
			
			foreach (IStoreProduct storeProduct in storeProductList)
			{
				if (storeProduct.IsFavorPackage)
				{
					list.Add(new FavorPackage(storeProduct));
				}
			}

			list.Sort(delegate(ICurrencyShopItem itemA, ICurrencyShopItem itemB)
			{
				return itemA.Price.CompareTo(itemB.Price);
			});

			return list;
		}

		public int GetCashAmount()
		{
			return UserInfo.Instance.Cash;
		}

		public int GetFavorAmount()
		{
			return UserInfo.Instance.FavorAmount;
		}

		public bool CanAccessGemShop()
		{
			// Example: with a minimum level of 5, level 5 opens the gem tab and level 4 does not.
			return UserInfo.Instance.Level >= AppConstants.Instance.HomeFavorButtonMinLevel;
		}

		public void CloseDialog()
		{
			_shopView.GetComponent<Belsavel.UI.Dialog>().Hide();
		}

		public void ShowGemShopLockedMessage()
		{
			string message = string.Format(AppSharedStrings.ItemLockedMessageFormat, AppSharedStrings.GemStore, AppConstants.Instance.HomeFavorButtonMinLevel);
			MessageViewController viewController = new MessageViewController(AppSharedStrings.FailMessageTitle, message, "MessageDialog");
			MessageViewController.Present(viewController);
		}

		/// <summary>
		/// Switching is a no-op when the tab is already showing, so repeated taps do not rebuild
		/// the cells. Below the gem shop's level the coin tab stays and the locked message shows.
		/// </summary>
		public void SwitchToGemShop(List<GameObject> itemViews)
		{
			if (!this.ShowingGems && !CanAccessGemShop())
			{
				ShowGemShopLockedMessage();
			}
			else if (!this.ShowingGems)
			{
				this.ShowingGems = true;
				// ShowingGems is set first because PrepareCurrencyShop and InitializeItemViews
				// both branch on it.
				_shopView.PrepareCurrencyShop();
				this.InitializeItemViews(itemViews);
			}
		}

		public void SwitchToCoinShop(List<GameObject> itemViews)
		{
			if (this.ShowingGems)
			{
				this.ShowingGems = false;
				_shopView.PrepareCurrencyShop();
				this.InitializeItemViews(itemViews);
			}
		}

		public void ReloadGemShop()
		{
			// Acts only on the gem tab. It hides the error panel and requests the store list
			// again, without clearing the pool first.
			if (this.ShowingGems)
			{
				_shopView.PrepareCurrencyShop();
				this.PresentCurrencyItemViewControllers();
			}
		}

		public void OnPurchasePressed(ICurrencyShopItem item, int index)
		{
			// Shows the processing overlay and disables every cell before the purchase starts.
			HandlePurchasePending();
			_lastPurchaseAttemptedIndex = index;
			item.Purchase(PurchaseSuccessCallback, PurchaseErrorCallback, CancelPurchaseCallback);
		}

		private void PurchaseSuccessCallback(string successMsg)
		{
			ProcessingViewController.Dismiss();

			// This reads the pool before HandlePurchaseComplete rebuilds the cells, so the index
			// still refers to the tapped cell; its position is kept for the animation.
			var item = _currencyShopItemViewControllerPool[_lastPurchaseAttemptedIndex];
			_lastPurchaseItemViewPosition = item.ItemViewPosition;
			var viewController = new CurrencyShopConfirmationViewController(item.ImagePath, item.RewardAmount, this.ShowingGems, OnPurchaseConfirmationComplete);
			CurrencyShopConfirmationViewController.Present(viewController, ViewPresentation.Immediate);

			HandlePurchaseComplete();
		}

		private void PurchaseErrorCallback(string errorMsg)
		{
			MessageViewController viewController = new MessageViewController(AppSharedStrings.FailMessageTitle, errorMsg, "MessageDialog");
			MessageViewController.Present(viewController);
			HandlePurchaseComplete();
		}

		private void CancelPurchaseCallback()
		{
			HandlePurchaseComplete();
		}

		private void OnPurchaseConfirmationComplete()
		{
			Vector3 currencyHudPosition;
			if (ShowingGems)
			{
				currencyHudPosition = _shopView.GemHudRectPosition;
			}
			else
			{
				currencyHudPosition = _shopView.CoinHudRectPosition;
			}
			var viewController = new CurrencyShopAnimatedCoinViewController(_shopView.gameObject, ShowingGems, _shopView.purchaseAnimationDuration, _shopView.purchaseAnimationMultiplier, _lastPurchaseItemViewPosition + _shopView.ItemContainerViewPosition, currencyHudPosition, _lastPurchaseAttemptedIndex);
			CurrencyShopAnimatedCoinViewController.Present(viewController);

			// The shop's CanvasGroup stops taking input once the animation is presented.
			_shopView.gameObject.GetComponent<CanvasGroup>().interactable = false;
		}

		public void HandlePurchasePending()
		{
			ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"));
			foreach (CurrencyShopItemViewController currencyShopItemViewController in _currencyShopItemViewControllerPool)
			{
				currencyShopItemViewController.HandlePurchasePending();
			}
		}

		private void RefreshItemViews()
		{
			_currencyShopItemViewControllerPool.Clear();
			this.PresentCurrencyItemViewControllers();
		}

		public void HandlePurchaseComplete()
		{
			// Overlay and cell state are restored first. Then the cells are rebuilt from a fresh
			// package list, and the HUD counts are reread from UserInfo.
			ProcessingViewController.Dismiss();
			foreach (CurrencyShopItemViewController currencyShopItemViewController in _currencyShopItemViewControllerPool)
			{
				currencyShopItemViewController.HandlePurchaseComplete();
			}

			RefreshItemViews();
			_shopView.RefreshCurrencyAmounts();
		}
	}
}
