/*
 * Drives one purchasable package cell in a currency shop list. The constructor only stores the
 * parent slot, item, prefab name and index. Present loads the cell prefab under the slot
 * asynchronously, and the load callback keeps the CurrencyShopItemView and fills it through
 * ReloadData. Until that callback runs, _view is null: the purchase-state handlers skip their
 * work, and the position properties need the view to be loaded. The buy button reports back
 * through the delegate, while the bonus figure is pulled from the data source.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.CurrencyShop;
using UnityEngine;

namespace Belsavel.Game
{
	public class CurrencyShopItemViewController : IPoolableViewController
	{
		private GameObject _parentObject;
		private ICurrencyShopItem _item;
		/// <summary>
		/// True for the gem tab. It selects the gem image name and lets BonusAmount ask the data
		/// source.
		/// </summary>
		private bool _isFavor;
		private int _index;
		private string _cellName;
		private ICurrencyShopDelegate _currencyShopDelegate;
		private ICurrencyShopItemDataSource _currencyShopItemDataSource;
		private CurrencyShopItemView _view;
		/// <summary>
		/// Once set it is never cleared, so after Dismiss this controller will not show a view
		/// again.
		/// </summary>
		private bool _dismissed;

		public CurrencyShopItemViewController(GameObject parentObject, ICurrencyShopDelegate currencyShopDelegate, ICurrencyShopItemDataSource currencyShopItemDataSource, ICurrencyShopItem item, string cellName, bool isFavor, int index)
		{
			_parentObject = parentObject;
			_currencyShopDelegate = currencyShopDelegate;
			_currencyShopItemDataSource = currencyShopItemDataSource;
			_item = item;
			_cellName = cellName;
			_isFavor = isFavor;
			_index = index;
		}

		private void ShowView()
		{
			// A null item is replaced by an empty placeholder, so ReloadData builds a config with
			// empty strings and zero amounts instead of reading a null item. The shop passes null
			// for slots past the end of its package list.
			_item = (_item != null) ? _item : new DefaultItem();
			PrefabLoader.InstantiateOnObject(_parentObject, _cellName, (GameObject obj) =>
			{
				// A cell dismissed before its prefab arrived is not shown.
				if (_dismissed)
				{
					UnityEngine.Object.Destroy(obj);
					return;
				}
				_view = obj.GetComponent<CurrencyShopItemView>();
				ReloadData();
			});
		}

		public void Present()
		{
			ShowView();
		}

		public void Refresh()
		{
			ReloadData();
		}

		/// <summary>
		/// Dismiss is safe to call twice or before the view has loaded; a view that loads after it
		/// is destroyed at once. After the view is destroyed, _view is cleared so that later
		/// pending or complete calls become no-ops.
		/// </summary>
		public void Dismiss()
		{
			_dismissed = true;
			if (_view != null)
			{
				UnityEngine.Object.Destroy(_view.gameObject);
				_view = null;
			}
		}

		public void HandlePurchasePending()
		{
			if (_view == null)
			{
				return;
			}
			_view.SetInteractable(false);
		}

		public void HandlePurchaseComplete()
		{
			if (_view == null)
			{
				return;
			}
			_view.SetInteractable(true);
		}

		public bool IsFavor
		{
			get { return _isFavor; }
		}

		public Vector3 ItemViewCenterPosition
		{
			get 
			{ 
				RectTransform rectTransform = _view.GetComponent<RectTransform>();
				Vector3 centerOffset = new Vector3(rectTransform.rect.width/2, rectTransform.rect.height/2, 0);
				return rectTransform.transform.localPosition - centerOffset; 
			}
		}

		public Vector3 ItemViewPosition
		{
			// Adds the cell's local position to its parent slot's local position, giving a point
			// in the space of the slot's parent. Example: a cell at (0,0,0) in a slot at
			// (120,-40,0) gives (120,-40,0).
			get { return _view.GetComponent<RectTransform>().transform.localPosition + _parentObject.GetComponent<RectTransform>().transform.localPosition; }
		}

		private string PackageName
		{
			get { return _item.Name; }
		}

		public int RewardAmount
		{
			get { return _item.RewardAmount; }
		}

		private string Cost
		{
			get { return _item.PriceString; }
		}

		public string ImagePath
		{
			get
			{
				if (_isFavor)
				{
					// Image numbers start at one: index 0 on the gem tab gives iap_gem_1.png, and
					// index 2 on the coin tab gives iap_coin_3.png.
					return string.Format("iap_gem_{0}.png", (_index + 1).ToString());
				}
				return string.Format("iap_coin_{0}.png", (_index + 1).ToString());
			}
		}

		private int BonusAmount
		{
			get
			{
				// Coin cells never show a bonus, so the data source is only asked on the gem tab.
				if (!IsFavor)
				{
					return 0;
				}
				return _currencyShopItemDataSource.BonusAmount(_index);
			}
		}

		private bool IsBestValue
		{
			get { return _item.BannerType == StoreProductBannerType.BestValue; }
		}

		private bool IsMostPopular
		{
			get { return _item.BannerType == StoreProductBannerType.MostPopular; }
		}

		/// <summary>
		/// Builds a fresh config from the current item and index on each call. It needs _view, so
		/// it runs from the prefab callback, or from Refresh once the view has loaded.
		/// </summary>
		public void ReloadData()
		{
			_view.Configure(new CurrencyShopItemViewConfig
			{
				packageName = PackageName,
				amount = RewardAmount,
				cost = Cost,
				imagePath = ImagePath,
				bonusAmount = BonusAmount,
				isBestValue = IsBestValue,
				isMostPopular = IsMostPopular,
				controller = this,
                index = _index
			});
		}

		public void OnBuyButtonPressed()
		{
			_currencyShopDelegate.OnPurchasePressed(_item, _index);
		}

		/// <summary>
		/// Placeholder for slots with no package: empty name and price text, zero amounts, no
		/// banner, a null product id, and a Purchase that invokes none of its callbacks.
		/// </summary>
		private class DefaultItem : ICurrencyShopItem
		{
            public string Name
            {
                get { return string.Empty; }
            }

            public int Price
            {
                get { return 0; }
            }

            public string PriceString
            {
                get { return string.Empty; }
            }

            public int RewardAmount
            {
                get { return 0; }
            }

            public Belsavel.Currency.CurrencyManager.CurrencyType RewardType
            {
                get { return Belsavel.Currency.CurrencyManager.CurrencyType.CASH; }
            }

            public int ItemId
            {
                get { return 0; }
            }

            public int Discount
            {
                get { return 0; }
            }

            public string ProductId
            {
                get { return null; }
            }

            public Belsavel.Shop.StoreProductType ProductType
            {
                get { return Belsavel.Shop.StoreProductType.Bundle; }
            }

            public string Image
            {
                get { return string.Empty; }
            }

            public StoreProductBannerType BannerType
            {
                get { return StoreProductBannerType.None; }
            }

            public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
            {
            }
		}
	}
}
