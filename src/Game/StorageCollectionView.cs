/*
 * Connects a storage controller to a collection view found on the same object. The controller
 * becomes both the data provider and the element callback receiver, and the list is then reloaded.
 * The lookup happens in Awake, so Configure must come after it.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class StorageCollectionView : MonoBehaviour, IConfigurable<StorageCollectionViewController>
    {
        private ICollectionView _collectionView;

        [SerializeField]
        private UnityEngine.UI.GridLayoutGroup _layout;
        public UnityEngine.UI.GridLayoutGroup Layout { get { return _layout; } }

        void Awake()
        {
            _collectionView = gameObject.GetComponent<ICollectionView>();
        }

        public void Configure(StorageCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _collectionView.ReloadData();
        }
    }
}
