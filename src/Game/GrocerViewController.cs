/*
 * Runs the grocer popup, a paged collection with one element per available shop. It takes shop and
 * storage data from an IGrocerInventoryDataSource and passes prev/next paging to an
 * IGrocerInventoryDelegate. Present queues ShowView, which reuses or creates the popup, pushes the
 * XP and currency HUD state and adds model and storage listeners. ShowView then configures the
 * GrocerView with this controller and subscribes for view events. OnViewDismiss reverses each of
 * these steps so the reused popup can be shown again. As the collection's data provider, it sizes
 * elements from the view's layout and sets up or cleans up element view controllers when asked.
 */
using UnityEngine;
using System;
using Belsavel.UI;
using Belsavel.JalneLio;
using Belsavel.Audio;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// Data the grocer popup reads: shop paging, one model per shop index, storage fill and
    /// capacity, the storage cell, and whether closing is allowed.
    /// </summary>
    public interface IGrocerInventoryDataSource
    {
        //grocer collection view data source
        int CurrentShopIndex { get; }
        int NumberOfAvailableShops { get; }
        GrocerElementInventoryModel LoadGrocerModel(int index);

        //storage data source
        bool IsStorageOverCapacity ();
        int GetCurrentStorageCount();
        int GetStorageCapacity();

        CellBoard.StorageCellBehaviour GetStorageCellBehaviour();
        bool ShouldShowCloseButton { get; }
    }

    public interface IGrocerInventoryDelegate
    {
        void OnPrevGrocerModel();
        void OnNextGrocerModel();
    }

    public class GrocerViewController : ICollectionElementCallbackSubscriber, ICollectionViewDataProvider, ICollectionWrapViewDataProvider, IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Starts with an empty handler, so the invocation list is never empty when the popup's
        /// hide begins.
        /// </summary>
        public static event Action OnGrocerClosed = delegate { };

        /// <summary>
        /// Set true at show begin and false at dismiss; once either event has run, IsViewDismissed
        /// holds the opposite value.
        /// </summary>
        public bool IsViewShown
        {
            get;
            private set;
        }

        public bool IsViewDismissed
        {
            get;
            private set;
        }

        bool _shouldShowHighlightArrow = false;
        GrocerView _shopCollectionView;
        IGrocerInventoryDataSource _datasource;
        IGrocerInventoryDelegate _delegate;

        public GrocerViewController(IGrocerInventoryDataSource grocerDatasource, IGrocerInventoryDelegate grocerDelegate, bool shouldShowHighlightArrow = false)
        {
            _datasource = grocerDatasource;
            _delegate = grocerDelegate;
            _shouldShowHighlightArrow = shouldShowHighlightArrow;
        }

        public void OnPrevGrocerModel()
        {
            _delegate.OnPrevGrocerModel();
        }

        public void OnNextGrocerModel()
        {
            _delegate.OnNextGrocerModel();
        }

        public bool IsStorageOverCapacity()
        {
            return _datasource.IsStorageOverCapacity();
        }

        public int GetCurrentStorageCount()
        {
            return _datasource.GetCurrentStorageCount();
        }

        public int GetStorageCapacity()
        {
            return _datasource.GetStorageCapacity();
        }

        public bool ShouldShowStorageButton()
        {
            // A null storage cell behaviour means there is no storage; OpenStorageView makes the
            // same check.
            return _datasource.GetStorageCellBehaviour() != null;
        }

        public bool ShouldShowCloseButton()
        {
            return _datasource.ShouldShowCloseButton;
        }

        public bool IsSingleElementCollection
        {
            get
            {
                // True for exactly one shop. With zero shops it is false, so
                // GetAllocatedElementsCount falls back to the anchor count.
                return _datasource.NumberOfAvailableShops == 1;
            }
        }

        public void OpenStorageView()
        {
            if (_datasource.GetStorageCellBehaviour() != null)
            {
                StorageViewController.Present(new StorageViewController(_datasource.GetStorageCellBehaviour()), ViewPresentation.Immediate);
                // The storage view is presented before the grocer popup is closed.
                _shopCollectionView.OnCloseClicked();
            }
        }

        public static void Present(GrocerViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type, 0f);
        }

        public void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("GrocerPopup", (popup) =>
            {
                HUDStack.Instance.Push(HUDStack.State.XPCurrency);

                // Listeners are added on every show and removed in OnViewDismiss, which keeps one
                // subscription per shown popup.
                AddListeners();

                _shopCollectionView = popup.GetComponent<GrocerView>();
                _shopCollectionView.Configure(this);

                // Without a close button, the Android back key gets a no-op behaviour instead of
                // hiding the popup.
                if (_datasource.ShouldShowCloseButton)
                {
                    popup.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                }
                else
                {
                    popup.GetOrAddComponent<AndroidBackNoOpBehavior>();
                }

                popup.SubscribeToViewEvents(this);
                popup.Show();
            });
        }

        public void RefreshView()
        {
            _shopCollectionView.Refresh();
        }

        #region IViewEventSubscriber

        public void OnViewShowBegin(GameObject view)
        {
            IsViewShown = true;
            IsViewDismissed = false;
        }

        /// <summary>
        /// A subscriber that throws a NullReferenceException is dropped; the others still hear the
        /// close.
        /// </summary>
        public void OnViewHideBegin(GameObject view)
        {
            // GetInvocationList returns an array copy, so removing a handler inside the loop does
            // not disturb the loop. Exceptions other than NullReferenceException stop the loop and
            // propagate.
            foreach (Action onGrocerClosed in OnGrocerClosed.GetInvocationList())
            {
                try
                {
                    onGrocerClosed();
                }
                catch (NullReferenceException)
                {
                    OnGrocerClosed -= onGrocerClosed;
                }
            }
        }

        //this is the final call in the view, in contrast to OnViewShowComplete, which could be called multiple times for reused views
        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.XPCurrency);
            ViewPresentationManager.Instance.Remove(ShowView);

            // Both back-key behaviours are removed, because the next show may pick the other one
            // for the reused popup.
            view.RemoveComponent<AndroidBackDefaultHideBehavior>();
            view.RemoveComponent<AndroidBackNoOpBehavior>();

            RemoveListeners();

            //if the same popup gets shown again, we need to subscribe again here
            view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);

            IsViewShown = false;
            IsViewDismissed = true;
        }

        void AddListeners()
        {
            GrocerElementInventoryModel.GrocerStorageUpdated += OnGrocerStorageModelUpdated;
            StorageViewController.OnStorageClosed += HandleOnStorageClosed;
        }

        void RemoveListeners()
        {
            GrocerElementInventoryModel.GrocerStorageUpdated -= OnGrocerStorageModelUpdated;
            StorageViewController.OnStorageClosed -= HandleOnStorageClosed;
        }

        /// <summary>
        /// A storage update redraws the text and jiggles it; closing the storage view only redraws
        /// it.
        /// </summary>
        void OnGrocerStorageModelUpdated(GrocerElementInventoryModel sender)
        {
            _shopCollectionView.RefreshText();
            _shopCollectionView.JiggleText();
        }

        public void HandleOnStorageClosed()
        {
            _shopCollectionView.RefreshText();
        }

        #endregion

        #region ICollectionViewDataProvider

        public bool IsPagingAvailable()
        {
            // Paging needs more than one allocated element, so a single shop gives 1 and turns
            // paging off.
            return GetAllocatedElementsCount() > 1;
        }

        //occurs when an element needs to be set up and shown
        public void OnSetupElement(ICollectionViewElement element)
        {
            // Each element that is shown gets a new GrocerElementViewController built from the
            // model at that element's index.
            GrocerElementViewController.Present(new GrocerElementViewController(_datasource.LoadGrocerModel(element.Index), element as GrocerElementView, _shouldShowHighlightArrow));
        }

        //occurs when an element needs to be hidden and cleaned up
        public void OnCleanupElement(ICollectionViewElement element)
        {
            var grocerShopElement = element as GrocerElementView;
            grocerShopElement.CleanUpElement();
        }

        #endregion

        #region ICollectionWrapViewDataProvider

        public int GetAllocatedElementsCount()
        {
            if (IsSingleElementCollection)
            {
                return 1;
            }
            else
            {
                // With several shops, the number of allocated elements is the number of animation
                // anchors in the view, not the shop count; GetElementsCount gives the shop count.
                return _shopCollectionView.AnimationAnchors.Length;
            }
        }

        public int GetStartingElementIndex()
        {
            // One less than CurrentShopIndex: for example, CurrentShopIndex 3 gives starting
            // element 2.
            return _datasource.CurrentShopIndex - 1;
        }

        public int GetElementsCount()
        {
            return _datasource.NumberOfAvailableShops;
        }

        public string GetElementName(int index)
        {
            return "GrocerCell";
        }

        public string GetStandinName(int index)
        {
            return "-----------";
        }

        public Size GetElementSize(int index)
        {
            // Size and minimum size both come from the layout's cell size, so elements neither
            // grow nor shrink; the flexible width and height below are 0.
            var cellSize = _shopCollectionView.Layout.cellSize;
            return new Size(cellSize.x, _shopCollectionView.Layout.cellSize.y);
        }

        public Size GetElementMinSize(int index)
        {
            var cellSize = _shopCollectionView.Layout.cellSize;
            return new Size(cellSize.x, _shopCollectionView.Layout.cellSize.y);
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
    }
}
