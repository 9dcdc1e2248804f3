/*
 * Shows a quick-sell confirmation for one item: picture, name, reward, count, and the two prices,
 * one for paying with favor and one for paying with social points. Each purchase button handler
 * raises its own event, and the controller that configured the view listens to both events.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
	public class CounterConfirmQuickSellView : MonoBehaviour, IConfigurable<ICounterConfirmQuickSellViewDataSource> {
		
		public delegate void CookingQuickSellViewCallback();
		
		/// <summary>
		/// Both events start with an empty delegate, so the tap handlers can raise them safely when
		/// no controller is subscribed.
		/// </summary>
		public event CookingQuickSellViewCallback SellFavorTapped    = delegate {};
		public event CookingQuickSellViewCallback SellSocialTapped = delegate {};
		
		private ICounterConfirmQuickSellViewDataSource _dataSource;
		
		[SerializeField] private Image      _itemImage;
		[SerializeField] private FontController _itemName;
		[SerializeField] private FontController _itemRewardValue;
		[SerializeField] private FontController _itemCount;
		[SerializeField] private FontController _itemFavorCost;
		[SerializeField] private FontController _itemSocialCost;
		
		public void Configure(ICounterConfirmQuickSellViewDataSource data) {
			_dataSource = data;
			
			_itemImage.AsyncLoadSprite(_dataSource.ItemThumbnail);
			_itemName.text       = _dataSource.ItemName;
			// The four numeric fields are turned into plain text with no localization or grouping.
			_itemRewardValue.text     = string.Format("{0}", _dataSource.ItemRewardValue);
			_itemCount.text      = string.Format("{0}", _dataSource.ItemCount);
			_itemFavorCost.text  = string.Format("{0}", _dataSource.ItemFavorCost);
			_itemSocialCost.text = string.Format("{0}", _dataSource.ItemSocialCost);
		}
		
		public void OnSellFavorTapped() {
			SellFavorTapped();
		}
		
		public void OnSellSocialTapped() {
			SellSocialTapped();
		}
	}
}
