/*
 * Supplies the category list to the shop's category CollectionView and relays cell events back to
 * ShopViewController. ReloadData calls the view's Configure with this controller, which registers
 * it as provider and subscriber. The collection then asks for counts, fixed 110×76 cells and
 * per-cell data, and OnSetupElement fills each ShopCategoryItemView from the list entry at its
 * index. Taps and the selected index both go through ShopViewController, which holds the
 * selection.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
namespace Belsavel.Game
{
	public class ShopCategoryCollectionViewController : ICollectionElementDataProvider<AppCategorySlotMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		/// <summary>
		/// Static and public, so a change applies to every category cell of every instance, since
		/// both the size query and the minimum-size query return it.
		/// </summary>
		public static Size cellSize = new Size(110, 76);

		private ShopCategoryCollectionView _collectionView;
		private List<AppCategorySlotMessage> _categoryList;
		private ShopViewController _shopViewController;

		public ShopCategoryCollectionViewController(ShopCategoryCollectionView inView, List<AppCategorySlotMessage> inList, ShopViewController inController)
		{
			_collectionView = inView;
			_categoryList = inList;
			_shopViewController = inController;
		}

		public void ReloadData()
		{
			_collectionView.Configure(this);
		}

		private void Dismiss()
		{
		}

		#region ICollectionViewDataProvider

		public int GetElementsCount()
		{
			// A null list counts as empty, so the view shows no cells instead of failing.
			if (_categoryList == null) {
				return 0;
			}
			return _categoryList.Count;
		}

		public string GetElementName(int index)
		{
			return "ShopCategoryCell";
		}

		public string GetStandinName(int index)
		{
			return "-------";
		}

		public Size GetElementSize(int index)
		{
			return cellSize;
		}

		public Size GetElementMinSize(int index)
		{
			return cellSize;
		}

		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}

		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}

		#endregion

		#region ICollectionElementCallbackSubscriber

		public void OnSetupElement(ICollectionViewElement element)
		{
			ShopCategoryItemView itemView = element as ShopCategoryItemView;
			itemView.Configure(new ShopCategoryItemViewConfig {
				controller = this,
				categoryMessage = GetElementData(element.Index)
			});
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			ShopCategoryItemView itemView = element as ShopCategoryItemView;
			itemView.Cleanup();
		}

		#endregion

		#region ICollectionElementDataProvider

		public AppCategorySlotMessage GetElementData(int index)
		{
			// A null list, or any index outside 0..Count-1, yields null instead of throwing. For a
			// list of 3, both index 3 and index -1 return null.
			if (_categoryList == null || (index >= _categoryList.Count || index < 0)) {
				return null;
			}
			return _categoryList[index];
		}

		#endregion

		/// <summary>
		/// Called by ShopCategoryItemView after a touched toggle change. The parent controller
		/// decides what switching category does.
		/// </summary>
		public void OnCellTapped(int index)
		{
			_shopViewController.OnCategoryTapped(index);
		}

		/// <summary>
		/// Reads through to ShopViewController on every access, so this controller keeps no copy of
		/// the selection.
		/// </summary>
		public int SelectedCategoryIndex {
			get {
				return _shopViewController.SelectedCategoryIndex;
			}
		}
	}
}
