/*
 * Unity component that binds the CollectionView on its own GameObject to a
 * CookingCollectionViewController, which acts as both the element callback subscriber and the data
 * provider. Awake caches the CollectionView, and Configure needs it. After each layout pass the
 * view scrolls to the controller's selected craft, unless the most recent Refresh was
 * non-animated.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;

namespace Belsavel.Game {
public class CookingCollectionView : MonoBehaviour, IConfigurable<CookingCollectionViewController>, ICollectionViewCallbackSubscriber
{
    private CollectionView _collectionView;
    private CookingCollectionViewController _controller;

    /// <summary>
    /// Starts true so the first layout after Configure scrolls to the selection.
    /// </summary>
    private bool _scrollToSelected = true;

    void Awake()
    {
        _collectionView = gameObject.GetComponent<CollectionView>();
    }

    public void Configure(CookingCollectionViewController controller)
    {
        _controller = controller;

        _collectionView.ElementCallbackSubscriber = _controller;
        _collectionView.DataProvider = _controller;

        // Single selection that cannot be cleared by tapping, seeded from the controller before
        // the reload so the first layout already shows it.
        _collectionView.ElementSelector.AllowDeselection = false;
        _collectionView.ElementSelector.AllowMultiselection = false;
        _collectionView.ElementSelector.SelectedIndex = _controller.SelectedCraftIndex;
        _collectionView.ReloadData();
    }

    /// <summary>
    /// A SelectedCraftIndex of -1 means no selection, so the view scrolls to the first row instead.
    /// </summary>
    public void OnCollectionLayoutComplete(ICollectionView collectionView) {
        if (!_scrollToSelected) {
            return;
        }

        if (_controller.SelectedCraftIndex != -1) {
            _collectionView.SpatialHandler.MoveToIndex(_controller.SelectedCraftIndex, 0.0f, 0.0f, false);
        } else {
            _collectionView.SpatialHandler.MoveToIndex(0, 0.0f, 0.0f, false);
        }
    }

    /// <summary>
    /// A non-animated refresh turns off scrolling for this layout and every later one until an
    /// animated refresh turns it back on.
    /// </summary>
    public void Refresh(bool animated = true)
    {
        _scrollToSelected = animated;
        _collectionView.ReloadData();
    }
}
}
