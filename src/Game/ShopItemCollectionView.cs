/*
 * Hosts the shop's item CollectionView for a ShopItemCollectionViewController. Configure registers
 * the controller as provider and element callback subscriber, forces single selection that cannot
 * be cleared, and reloads. After layout it moves to the controller's initial item. ReloadIndex
 * lets the controller redraw one cell.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
namespace Belsavel.Game
{
	public class ShopItemCollectionView : MonoBehaviour, IConfigurable<ShopItemCollectionViewController>, ICollectionViewCallbackSubscriber
	{
		private CollectionView _collectionView;
		private ShopItemCollectionViewController _controller;

		private void Awake()
		{
			_collectionView = gameObject.GetRequiredComponent<CollectionView>();
		}

		#region IConfigurable implementation

		public void Configure(ShopItemCollectionViewController controller)
		{
			_controller = controller;
			_collectionView.ElementCallbackSubscriber = controller;
			_collectionView.DataProvider = controller;
			_collectionView.ElementSelector.AllowDeselection = false;
			_collectionView.ElementSelector.AllowMultiselection = false;
			_collectionView.ReloadData();
		}

		#endregion

		#region ICollectionViewCallbackSubscriber implementation

		public void OnCollectionLayoutComplete(ICollectionView collectionView)
		{
			// InitialItemIndex comes from ShopViewController, so every completed layout moves the
			// grid back to that same item.
			_collectionView.SpatialHandler.MoveToIndex(_controller.InitialItemIndex, 0.0f, 0.0f, false);
		}

		#endregion

		public void ReloadIndex(int index)
		{
			_collectionView.ReloadIndex(index);
		}
	}
}
