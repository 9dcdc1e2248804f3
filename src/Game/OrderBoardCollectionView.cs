/*
 * Wraps the CollectionView on the same object. Configure makes the controller both the data
 * provider and the element-callback target, then reloads every slot. ReloadIndex redraws a single
 * slot.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The order slots of the order board dialog.
    /// </summary>
    [RequireComponent(typeof(CollectionView))]
    public class OrderBoardCollectionView : MonoBehaviour, IConfigurable<OrderBoardCollectionViewController>
    {
        private CollectionView _collectionView;

        private void Awake()
        {
            // Cached in Awake because Configure uses it; RequireComponent ensures the component
            // exists.
            _collectionView = GetComponent<CollectionView>();
        }

        public void Configure(OrderBoardCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _collectionView.ReloadData();
        }

        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
    }
}
