/*
 * Binds the category strip's CollectionView to a ShopCategoryCollectionViewController. Awake
 * fetches the required CollectionView. Configure hands the controller in as both data provider and
 * element callback subscriber, sets single selection that cannot be cleared, and reloads. Once
 * layout finishes, the list moves to the controller's selected category.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
namespace Belsavel.Game
{
	public class ShopCategoryCollectionView : MonoBehaviour, IConfigurable<ShopCategoryCollectionViewController>, ICollectionViewCallbackSubscriber
	{
		private CollectionView _collectionView;
		private ShopCategoryCollectionViewController _controller;

		private void Awake()
		{
			_collectionView = gameObject.GetRequiredComponent<CollectionView>();
		}

		#region IConfigurable implementation

		public void Configure(ShopCategoryCollectionViewController controller)
		{
			_controller = controller;
			_collectionView.ElementCallbackSubscriber = _controller;
			_collectionView.DataProvider = _controller;
			_collectionView.ElementSelector.AllowDeselection = false;
			_collectionView.ElementSelector.AllowMultiselection = false;
			// The selected index is set before ReloadData. Configure relies on Awake having run
			// first, because _collectionView is only assigned there.
			_collectionView.ElementSelector.SelectedIndex = _controller.SelectedCategoryIndex;
			_collectionView.ReloadData();
		}

		#endregion

		#region ICollectionViewCallbackSubscriber implementation

		public void OnCollectionLayoutComplete(ICollectionView collectionView)
		{
			// Reads SelectedCategoryIndex from the controller at each completed layout, so a
			// reload brings the list back to the selected category.
			_collectionView.SpatialHandler.MoveToIndex(_controller.SelectedCategoryIndex, 0.0f, 0.0f, false);
		}

		#endregion
	}
}
