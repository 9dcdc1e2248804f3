/*
 * One shop item cell. Configure fills the name, thumbnail, badges and price, then picks one state.
 * The cell is locked when the item is hidden or at its placement limit. Otherwise it shows storage
 * when copies are stored, then limited-time or expired for timed items, and normal for everything
 * else. Each of the five state methods sets the storage, limited-time and expired containers and
 * the toggle's interactivity together, so a recycled cell never keeps a stale container. A touched
 * toggle change goes to the selector callback, and turning on reports a tap to
 * ShopItemCollectionViewController.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
namespace Belsavel.Game
{
	public class ShopItemViewConfig
	{
		public ShopItemCollectionViewController controller;
		public bool newBadgeVisible;
		public bool featuredBadgeVisible;
		public bool saleTagVisible;
		public int storageAmount;
		public long limitedTimeRemainingTime;
		public AppItemMessage itemMessage;
	}

	public class ShopItemView : MonoBehaviour, IConfigurable<ShopItemViewConfig>, ICollectionViewElement, ISelectableElement
	{
		[SerializeField]
		private Image _normalBackgrImage;
		[SerializeField]
		private Image _selectedBackgrImage;
		[SerializeField]
		private Image _shopItemImage;
		[SerializeField]
		private FontController _shopItemName;
		[SerializeField]
		private GameObject _priceContainer;
		[SerializeField]
		private Image _priceIcon;
		[SerializeField]
		private FontController _priceLabel;
		[SerializeField]
		private GameObject _storageContainer;
		[SerializeField]
		private FontController _storageQtyLabel;
		[SerializeField]
		private Image _newTagImage;
		[SerializeField]
		private Image _saleTagImage;
		[SerializeField]
		private GameObject _featuredBadgeObject;
		[SerializeField]
		private GameObject _lockedContainer;
		[SerializeField]
		private FontController _lockedLevelLabel;
		[SerializeField]
		private GameObject _limitedTimeContainer;
		[SerializeField]
		private CountdownLabel _limitedTimerLabel;
		[SerializeField]
		private Toggle _toggle;
		[SerializeField]
		private GameObject _expiredContainer;

		private ShopItemCollectionViewController _controller;

		private bool _selected;
		/// <summary>
		/// Reused on every Configure. Only pressedSprite is assigned before the value is copied to
		/// the toggle.
		/// </summary>
		private SpriteState _spriteState = new SpriteState();

		public bool Selected
		{
			get {
				return _selected;
			}
			set {
				// Unlike the category cell, a selection change updates only the toggle. No images
				// or badges change.
				_selected = value;
				_toggle.SetIsOn(_selected);
			}
		}

		public ElementSelectionCallback OnElementSelected { get; set; }

		#region ViewElement implementation

		public int Index { get; set; }

		#endregion

		public void Configure(ShopItemViewConfig config)
		{
			_controller = config.controller;
			AppItemMessage itemMsg = config.itemMessage;

			// A null message clears the name and disables the toggle. Nothing else is touched.
			if (itemMsg != null)
			{
				_shopItemName.text = itemMsg.BaseItem.name;
				_shopItemImage.AsyncLoadSprite(itemMsg.CellBoardItem.thumbnail);
				_newTagImage.gameObject.SetActive(config.newBadgeVisible);
				_saleTagImage.gameObject.SetActive(config.saleTagVisible);
				SetupFeaturedShopItem(config.featuredBadgeVisible);

				// Uses the same availability test as ShopItemCollectionViewController.CellTapped,
				// so tapping a cell shown as locked opens the locked dialog.
				if (itemMsg.IsVisibleInStore() && !itemMsg.PlacedMaxNumberForLevel()){
					ConfigureUnlockedState(itemMsg.CellBoardItem.favorCost, itemMsg.CellBoardItem.cost);
					// Stored copies take precedence: a limited-time item with 2 in storage shows
					// the storage state, not its countdown.
					if (config.storageAmount > 0){
						ConfigureStorageState(config.storageAmount);
					}
					else if (itemMsg.IsLimitedTimeItem){
						// A remaining time of 0 covers both an elapsed timer and a missing end
						// time, and both show as expired.
						if (config.limitedTimeRemainingTime > 0){
							ConfigureLimitedTimeState(config.limitedTimeRemainingTime);
						}
						else{
							ConfigureExpiredState();
						}
					}
					else{
						ConfigureNormalState();
					}
				}else{
					ConfigureLockedState(itemMsg.NextLevelForLimitChange());
				}
			}
			else
			{
				_shopItemName.text = String.Empty;
				_toggle.interactable = false;
			}
		}

		private void SetupFeaturedShopItem(bool featuring)
		{
			// A featured cell swaps which background is visible and which one is the toggle's
			// target graphic. The pressed sprite is always taken from the other background.
			_featuredBadgeObject.SetActive(featuring);
			_selectedBackgrImage.gameObject.SetActive(featuring);
			_normalBackgrImage.gameObject.SetActive(!featuring);

			if (featuring)
			{
				_spriteState.pressedSprite = _normalBackgrImage.sprite;
				_toggle.targetGraphic = _selectedBackgrImage;
			}
			else
			{
				_spriteState.pressedSprite = _selectedBackgrImage.sprite;
				_toggle.targetGraphic = _normalBackgrImage;
			}
			_toggle.spriteState = _spriteState;
		}

		//Cleanup is called whenever the view is recycled
		public void CleanUp()
		{
		}

		public void OnItemSelected(bool enabled) 
		{
			// Changes for which WasTouched is false are ignored entirely.
			if (!_toggle.WasTouched()){
				return;
			}

			if (OnElementSelected != null){
				OnElementSelected(this, enabled);
			}

			// Only a toggle turning on counts as a tap. Turning off still reaches the selector
			// callback but not the controller.
			if (_toggle.isOn){
				_controller.CellTapped(Index);
			}
		}

		private void ConfigureStorageState(int storageAmount)
		{
			_storageContainer.SetActive(true);
			_limitedTimeContainer.SetActive(false);
			_expiredContainer.SetActive(false);
			_toggle.interactable = true;
			_storageQtyLabel.text = Singleton<AppStrings>.Instance.StringForKey("SHOP:ITEM_QUANTITY_STORED", storageAmount);
		}

		private void ConfigureLimitedTimeState(long timeLeft)
		{
			_storageContainer.SetActive(false);
			_limitedTimeContainer.SetActive(true);
			_expiredContainer.SetActive(false);
			_toggle.interactable = true;
			// ConfigureExpiredState is handed to the CountdownLabel as a callback, so the label
			// can switch this cell to the expired layout without a new Configure.
			_limitedTimerLabel.SetupCountdown(timeLeft, TimeUtils.FormatTwoDigitDHMSString, null, ConfigureExpiredState);
		}

		private void ConfigureExpiredState()
		{
			_storageContainer.SetActive(false);
			_limitedTimeContainer.SetActive(false);
			_expiredContainer.SetActive(true);
			// Expired is the only state that disables the toggle, so an expired item cannot be
			// selected.
			_toggle.interactable = false;
		}

		private void ConfigureNormalState()
		{
			_storageContainer.SetActive(false);
			_limitedTimeContainer.SetActive(false);
			_expiredContainer.SetActive(false);
			_toggle.interactable = true;
		}

		private void ConfigureUnlockedState(int favorCost, int coinCost)
		{
			_lockedContainer.gameObject.SetActive(false);
			_priceContainer.gameObject.SetActive(true);

			// Any positive favor cost shows the gem icon with that cost. Only a favor cost of 0 or
			// less shows the coin cost, so a cell never shows both prices.
			if (favorCost > 0)
			{
				_priceIcon.AsyncLoadSprite("icon_gem_small.png");
				_priceLabel.text = favorCost.ToString();
			}
			else
			{
				_priceIcon.AsyncLoadSprite("icon_coin_small.png");
				_priceLabel.text = coinCost.ToString();
			}
		}

		private void ConfigureLockedState(int nextLevel)
		{
			_lockedContainer.gameObject.SetActive(true);
			_priceContainer.gameObject.SetActive(false);

			// int.MaxValue counts as no further level, so the max-level text replaces the level
			// number.
			if (nextLevel == int.MaxValue)
			{
				_lockedLevelLabel.text = AppSharedStrings.ItemLockedMaxLevelString;
			}
			else
			{
				_lockedLevelLabel.text = String.Format(AppSharedStrings.ItemLockedLevelString, nextLevel);
			}

			_storageContainer.SetActive(false);
			_limitedTimeContainer.SetActive(false);
			_expiredContainer.SetActive(false);
			// Locked cells stay interactable so that a tap can still open the locked-item dialog.
			_toggle.interactable = true;
		}
	}
}
