/*
 * Defines the data for one storage grid cell and the cell component that displays it. Configure
 * stores the config and sets the image, the amount text and the visibility of the remove button
 * and badges. Later remove taps and selection events go to the controller held in that config, so
 * Configure must run before any of them.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class StorageCollectionItemViewConfig
	{
		public bool showDeleteButton;
		public int itemId;
		public string thumbnail;
		public int amount;
		public bool isLimitedTimeItem;
		public bool isSeasonalItem;
		public StorageCollectionViewController controller;
	}

	public class StorageCollectionItemView : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, IConfigurable<StorageCollectionItemViewConfig>, ICollectionViewElement
	{
		[SerializeField]
		private Image _itemImage;
		[SerializeField]
		private FontController _amountLabel;
		[SerializeField]
		private GameObject _removeButton;
		[SerializeField]
		private GameObject _limitedTimeIcon;
		[SerializeField]
		private GameObject _seasonalStorageIcon;

		private StorageCollectionItemViewConfig _config;

		public void Configure(StorageCollectionItemViewConfig data)
		{
			_config = data;
			_removeButton.SetActive(data.showDeleteButton);
			_itemImage.AsyncLoadSprite(data.thumbnail);
			// The amount is shown as plain decimal text, e.g. 12 becomes "12".
			_amountLabel.text = string.Format("{0}", data.amount);
			_limitedTimeIcon.SetActive(data.isLimitedTimeItem);
			_seasonalStorageIcon.SetActive(data.isSeasonalItem);
		}

		public int Index { get; set; }

		public void OnRemoveItemTapped()
		{
			// Sends the configured item id together with the whole amount shown in the cell.
			_config.controller.OnDiscardItemTapped(_config.itemId, _config.amount);
		}

		#region ISelectHandler, IDeselectHandler Callback

		public void OnSelect(BaseEventData eventData)
		{
			// The cell passes itself and its transform cast to RectTransform, which is null if the
			// transform is not one.
			_config.controller.OnSelect(this, transform as RectTransform);
		}

		public void OnDeselect(BaseEventData eventData)
		{
			_config.controller.OnDeselect();
		}
		#endregion !ISelectHandler, IDeselectHandler Callback
	}
}
