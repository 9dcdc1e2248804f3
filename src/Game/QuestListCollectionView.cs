/*
 * Connects the quest list controller to the collection view, where it serves as both data provider
 * and element callback subscriber. It sets single, always-on selection starting at the
 * controller's selected index, then reloads the list.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The quest list of the quest dialog, keeping the selected quest marked.
    /// </summary>
    [RequireComponent(typeof(CollectionView))]
    public class QuestListCollectionView : MonoBehaviour, IConfigurable<QuestListCollectionViewController>
    {
        private CollectionView _collectionView;

        private void Awake()
        {
            // RequireComponent ensures a CollectionView exists on this object.
            _collectionView = GetComponent<CollectionView>();
        }

        public void Configure(QuestListCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            // With deselection and multiselection both off, a tap can neither clear the selection
            // nor add a second one.
            _collectionView.ElementSelector.AllowDeselection = false;
            _collectionView.ElementSelector.AllowMultiselection = false;
            _collectionView.ElementSelector.SelectedIndex = controller.SelectedIndex;
            _collectionView.ReloadData();
        }
    }
}
