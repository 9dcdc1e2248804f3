/*
 * Shows the picture, name and a localized count of the item being discarded, and raises
 * DiscardTapped when its tap handler runs.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
	public class CounterConfirmDiscardView : MonoBehaviour, IConfigurable<ICounterConfirmDiscardViewDataSource> {
		public delegate void CookingDiscardViewCallback();
		public event CookingDiscardViewCallback DiscardTapped;

		private ICounterConfirmDiscardViewDataSource _dataSource;
		[SerializeField] private Image _itemImage;
		[SerializeField] private FontController _itemName;
		[SerializeField] private FontController _itemCount;
		
		public void Configure(ICounterConfirmDiscardViewDataSource data) {		
			_dataSource = data;
			_itemImage.AsyncLoadSprite(_dataSource.ItemThumbnail);
			_itemName.text = _dataSource.ItemName;
			// The count goes into the localized COUNTER:ITEM_COUNT string rather than being shown
			// as a bare number.
			_itemCount.text = Singleton<AppStrings>.Instance.StringForKey("COUNTER:ITEM_COUNT", _dataSource.ItemCount);
		}
		
		public void OnDiscardTapped() {
			// This event has no empty default handler, so it needs a subscriber before the button
			// is tapped.
			DiscardTapped();
		}
	}
}
