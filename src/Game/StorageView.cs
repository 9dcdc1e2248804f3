/*
 * The storage dialog's view. Configure writes the count and capacity title and chooses which
 * upgrade controls to show, and taps are forwarded to StorageViewController. When the dialog
 * begins showing, it has the controller build the parts rows and the item grid inside its
 * serialized containers. It is subscribed to its own view events through ViewShowHideHelper
 * between Awake and OnDestroy.
 */
using System;
using UnityEngine;
using JetBrains.Annotations;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	[RequireComponent(typeof(StorageViewShowHideDelegate))]
	public class StorageView : MonoBehaviour, IConfigurable<StorageViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		private StorageViewController _controller;
		private StorageViewShowHideDelegate _showHideDelegate;

		#pragma warning disable 0649
		[SerializeField]
		private FontController _storageTitleText;
		[SerializeField]
		private FontController _buyAllText;
		[SerializeField]
		private FontController _upgradeAmountText;
		[SerializeField]
		private FontController _upgradeAmountIncreaseText;

		[SerializeField]
		private StorageCollectionView _collectionView;

		[SerializeField]
		private GameObject _buyAllButton;
		[SerializeField]
		private GameObject _upgradeButton;
		[SerializeField]
		private GameObject _upgradeDescriptionContainer;
		[SerializeField]
		private GameObject _partsInfoView;
		[SerializeField]
		private RectTransform _partsContainer;
		[SerializeField]
		private GameObject _upgradeMaxContainer;
		#pragma warning restore 0649

		public Transform GetUpgradeButtonTransform()
		{
			// Returns whichever button Configure left active: buy-all while parts are still
			// needed, otherwise the upgrade button.
			return _buyAllButton.activeSelf ? _buyAllButton.transform : _upgradeButton.transform;
		}

		private void Awake()
		{
			_showHideDelegate = gameObject.GetRequiredComponent<StorageViewShowHideDelegate>();
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
		
		[UsedImplicitly]
		public void Configure(StorageViewController controller)
		{
			_controller = controller;

			_storageTitleText.text = AppStrings.Instance.StringForKey("STORAGE:STORAGE_AMOUNT", _controller.CurrentStorageCount, _controller.StorageCapacity);
			
			// There are three states. With no upgrade, the max container shows and all buttons are
			// hidden. An upgrade that needs parts shows buy-all, plus the parts info unless only
			// currency is needed. An upgrade with no parts needed shows the upgrade button.
			if (_controller.HasUpgrade)
			{
				_upgradeMaxContainer.SetActive(false);
				_upgradeDescriptionContainer.SetActive(true);

				_upgradeAmountText.text = string.Format("{0}", _controller.UpgradeCapacity);
				// The increase label is hidden on every Configure and filled in only by
				// OnUpgradeStorageTapped.
				_upgradeAmountIncreaseText.gameObject.SetActive(false);

				if (_controller.NeedsParts)
				{
					_buyAllButton.SetActive(true);
					_upgradeButton.SetActive(false);

					_partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);

					_buyAllText.text = string.Format("{0}", _controller.BuyAllCost);
				}
				else
				{
					_buyAllButton.SetActive(false);
					_upgradeButton.SetActive(true);

					_partsInfoView.SetActive(false);
				}
				
			}
			else
			{
				_upgradeMaxContainer.SetActive(true);
				_upgradeDescriptionContainer.SetActive(false);

				_buyAllButton.SetActive(false);
				_upgradeButton.SetActive(false);
				_partsInfoView.SetActive(false);
			}
		}
		
		[UsedImplicitly]
		public void OnViewShowBegin(GameObject view)
		{
			_controller.InitializeItemViews(_partsContainer);

			_controller.PresentStorageCollectionView(_collectionView);
		}

		public void OnUpgradeStorageTapped()
		{
			// The text is set and the animation triggered before the controller upgrades, so
			// UpgradeIncreaseCapacity still uses the old capacity. Capacity 50 upgrading to 75
			// shows an increase of 25.
			_upgradeAmountIncreaseText.text = AppStrings.Instance.StringForKey("STORAGE:STORAGE_INCREASE", _controller.UpgradeIncreaseCapacity);
					
			_showHideDelegate.BeginStorageIncrease();
			_controller.OnUpgradeStorageTapped();
		}

		public void OnBuyAllTapped()
		{
			_controller.OnBuyAllTapped();
		}

		public void OnPartInfoClicked()
		{
			_controller.OnShowPartInfo();
		}
	
		public void OnCloseTapped()
		{
			_controller.OnCloseTapped();
		}
	}
}
