/*
 * A single category cell in the shop's category strip. Configure takes the category's image and
 * name, then counts the category's unseen, unlocked, non-default, non-loot items to fill a badge.
 * The Selected setter is driven by the collection's selector. It syncs the Toggle, swaps between
 * the plain icon and the "_selected" icon, and shows the name only while selected. A touched
 * toggle change is reported both to the selector callback and to the controller.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class ShopCategoryItemViewConfig
	{ 
		public ShopCategoryCollectionViewController controller;
		public AppCategorySlotMessage categoryMessage;
	}

	public class ShopCategoryItemView : MonoBehaviour, IConfigurable<ShopCategoryItemViewConfig>, ICollectionViewElement, ISelectableElement
	{
		[SerializeField]
		private FontController _categoryName;
		[SerializeField]
		private Image _categoryIcon;
		[SerializeField]
		private Image _newBadgeIcon;
		[SerializeField]
		private FontController _newCountLabel;
		[SerializeField]
		private Toggle _toggle;

		private ShopCategoryCollectionViewController _controller;

		private string _selectedCategoryImage;
		private string _categoryImage;
		private bool _selected;

		#region IViewElement implementation

		public int Index { get; set; }

		#endregion

		public bool Selected
		{
			get {
				return _selected;
			}
			set {
				// Only a change from true to false clears the new-item badge. The badge then stays
				// hidden until the next Configure recounts.
				if (_selected && !value){
					UpdateNewItemCount(0);
				}

				_selected = value;
				_toggle.SetIsOn(_selected);
				UpdateImages();
			}
		}

		public ElementSelectionCallback OnElementSelected { get; set; }

		public void Configure(ShopCategoryItemViewConfig config)
		{
			_controller = config.controller;

			AppCategorySlotMessage categoryMsg = config.categoryMessage;

			_categoryImage = categoryMsg.BaseCategorySlot.image;
			_selectedCategoryImage = GetSelectedCategoryImageName(_categoryImage);

			_categoryName.text = categoryMsg.BaseCategorySlot.name;

			ConfigureNewItemCountIcon(categoryMsg.Category);
		}

		private void UpdateImages()
		{
			if (_selected){
				_categoryName.gameObject.SetActive(true);
				_categoryIcon.AsyncLoadSprite(_selectedCategoryImage);
			}
			else{
				_categoryName.gameObject.SetActive(false);
				_categoryIcon.AsyncLoadSprite(_categoryImage);
			}
		}

		private string GetSelectedCategoryImageName(string imageName)
		{
			// Builds the selected sprite name by inserting "_selected" before the extension, so
			// "hat.png" becomes "hat_selected.png". The name must contain a dot, and anything
			// after a second dot is dropped.
			var split = imageName.Split(new char[]{ '.' });
			return string.Format("{0}_selected.{1}", split[0], split[1]);
		}

		public void Cleanup()
		{
		}

		public void OnCategoryChanged(bool enabled) 
		{
			// Changes for which WasTouched is false are dropped, so neither the selector callback
			// nor the controller hears of them.
			if (!_toggle.WasTouched()) {
				return;
			}

			if (OnElementSelected != null) {
				OnElementSelected(this, enabled);
			}
			_controller.OnCellTapped(Index);
		}

		private void ConfigureNewItemCountIcon(int[] category)
		{
			// Resolves each board item in the category to its AppItemMessage by item id and counts
			// the ones ShouldItemBeNewInStore accepts. If 2 of 5 items pass, the badge shows 2.
			List<ICellBoardItemMessage> itemsInCat = Singleton<CellBoardItemList>.Instance.GetItemsForCategory(category);
			int numberOfNewItems = 0; 
			foreach (var item in itemsInCat)
			{
				var itemMessage = Singleton<AppItemList>.Instance.LoadById(item.CellBoardItem.itemId);
				if (ShouldItemBeNewInStore(itemMessage))
				{
					numberOfNewItems++;
				}
			}

			UpdateNewItemCount(numberOfNewItems);
		}

		private bool ShouldItemBeNewInStore(AppItemMessage item)
		{
			return (!item.HasSeen && !item.IsDefault && item.IsUnlocked && !item.IsLoot);
		}

		private void UpdateNewItemCount(int count)
		{
			// A count of zero hides the badge instead of showing "0", and the label text is left
			// unchanged.
			if (count == 0) {
				_newBadgeIcon.gameObject.SetActive(false);
			} else {
				_newBadgeIcon.gameObject.SetActive(true);
				_newCountLabel.text = count.ToString();
			}
		}
	}
}
