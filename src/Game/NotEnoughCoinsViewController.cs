/*
 * Runs the not-enough-coins upsell dialog. It fetches coin packages for the missing amount from
 * CurrencyPackageFactory, sorts them by price and shows at most two as NotEnoughCoinsCell cells
 * under one shared container. The view calls InitializeItemViews when the dialog starts showing,
 * and the factory callback sets the list and refreshes the pool. A successful purchase runs the
 * optional upsell action and hides the dialog, and a cancel just hides it. Any error opens the
 * not-enough-gems dialog for the item's price.
 */
using System;
using System.Collections.Generic;
using Belsavel.JalneLio;
using Belsavel.UI;
using Belsavel.CurrencyShop;
using UnityEngine;
using Belsavel.Currency;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class NotEnoughCoinsViewController : ICurrencyShopItemDataSource, ICurrencyShopDelegate, INotEnoughCurrencyDataSource, INotEnoughCurrencyDelegate, IViewControllerPoolDelegate<CurrencyShopItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		/// <summary>
		/// Written into the tracking data's ViewDetail when a purchase error leads to the gem
		/// upsell.
		/// </summary>
		private const string kTrackingViewDetail = "Coins";

		private Dialog _dialog;

		private RectTransform _shopItemViewsContainer;

		private ViewControllerPool<CurrencyShopItemViewController> _currencyShopItemViewControllerPool;

		/// <summary>
		/// Amount of coins the player lacks. It is shown in the body text and passed to the package
		/// factory.
		/// </summary>
		private int _currencyCount;

		private Action _upsellSuccessAction;

		private List<ICurrencyShopItem> _coinPurchaseables;
		
		public NotEnoughCoinsViewController(int currencyCount, Action upsellSuccessAction = null)
		{
			_currencyCount = currencyCount;
			_upsellSuccessAction = upsellSuccessAction;
			_currencyShopItemViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
		}
		
		public static void Present(NotEnoughCoinsViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type, 0f);
		}
		
		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create("NotEnoughCurrencyDialog", delegate(Belsavel.UI.Dialog dialog)
			                                           {
				_dialog = dialog;
				HUDStack.Instance.Push(HUDStack.State.Currency);
				_dialog.GetComponent<NotEnoughCurrencyView>().Configure(this);
				_dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				_dialog.SubscribeToViewEvents(this);
				_dialog.Show();
			});
		}
		
		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove(HUDStack.State.Currency);
			ViewPresentationManager.Instance.Remove(ShowView);
			_currencyShopItemViewControllerPool.Clear();
			_dialog.UnsubscribeToViewEvents(this);
		}
		
		public int BonusAmount(int itemIndex)
		{
			return 0;
		}
		
		public CurrencyShopItemViewController MakePoolableViewController(int index)
		{
			// All cells share the container as their parent, unlike the shop's per-slot parents.
			// isFavor is false, so each cell shows coin images and no bonus.
			return new CurrencyShopItemViewController(_shopItemViewsContainer.gameObject, this, this, _coinPurchaseables[index], "NotEnoughCoinsCell", false, index);
		}
		
		public void RefreshPoolableViewController(CurrencyShopItemViewController viewController, int index)
		{
			//Intentionally left blank
		}
		
		public int PoolCount
		{
			get
			{
				// Caps the display at two cells: 5 packages give 2 cells, and 1 package gives 1.
				return Math.Min(2, _coinPurchaseables.Count);
			}
		}
		
		public string HeaderText
		{
			get
			{
				return AppSharedStrings.UpsellCoinsTitle;
			}
		}
		
		public string RequiredActionText
		{
			get
			{
				return string.Format(AppSharedStrings.UpsellCoinsBody, _currencyCount);
			}
		}
		
		public bool ShouldShowMultiOptionDescriptor
		{
			get
			{
				return false;
			}
		}
		
		public INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate
		{
			get
			{
				return this;
			}
		}

		private void GetCoinPackages(List<ICurrencyShopItem> items)
		{
			_coinPurchaseables = items;
			// Sorts the given list in place and keeps that same list, so slot 0 holds the cheapest
			// package.
			_coinPurchaseables.Sort(delegate(ICurrencyShopItem itemA, ICurrencyShopItem itemB)
			                                                           {
				return itemA.Price.CompareTo(itemB.Price);
			});
			_currencyShopItemViewControllerPool.Refresh();
		}
		
		public void InitializeItemViews(RectTransform partsContainer)
		{
			_shopItemViewsContainer = partsContainer;
			CurrencyPackageFactory.Instance.GetCoinPackages(_currencyCount, GetCoinPackages);
		}

		public void OnClosePressed()
		{
			_dialog.Hide();
		}

		public void OnPurchasePressed(ICurrencyShopItem item, int index)
		{
			Action<string> errorCallback = delegate(string errorMessage)
			{
				// Every error is handled as a gem shortfall: the item's price in favor points
				// decides how many gems the next dialog asks for. The tracking data may be null,
				// and it is passed on unchanged.
				int currencyCount = CurrencyManager.Instance.CurrencyMissing(item.Price, CurrencyManager.CurrencyType.FAVORPOINTS);
				JalneLioIAPTrackData trackDataWithCategory = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
				if (trackDataWithCategory != null)
				{
					trackDataWithCategory.ViewDetail = kTrackingViewDetail;
					trackDataWithCategory.TargetItemId = item.ItemId;
				}
				NotEnoughGemsViewController viewController = new NotEnoughGemsViewController(currencyCount, trackDataWithCategory);
				NotEnoughGemsViewController.Present(viewController, ViewPresentation.Immediate);
			};
			item.Purchase(PurchaseSuccessCallback, errorCallback, new Action(CancelPurchaseCallback));
		}
		
		private void PurchaseSuccessCallback(string successMessage)
		{
			if (this._upsellSuccessAction != null)
			{
				_upsellSuccessAction.Invoke();
			}
			this._dialog.Hide();
		}
		
		private void CancelPurchaseCallback()
		{
			this._dialog.Hide();
		}
	}
}
