/*
 * Binds the CollectionView on this object to a task controller, which becomes both the element
 * callback target and the data provider. Each Configure then reloads the list from the
 * controller's current count, using the component that Awake fetched.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The task list of the selected quest.
    /// </summary>
    [RequireComponent(typeof(CollectionView))]
    public class QuestTaskCollectionView : MonoBehaviour, IConfigurable<QuestTaskCollectionViewController>
    {
        private CollectionView _collectionView;

        private void Awake()
        {
            _collectionView = GetComponent<CollectionView>();
        }

        public void Configure(QuestTaskCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _collectionView.ReloadData();
        }
    }
}
