using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The shop slider: category tabs and the items of the selected category. A tapped item is
    /// lifted onto the board in edit mode with the move panel, while the shop slides aside; the
    /// items of a category count as seen once the player leaves it.
    /// </summary>
    public class ShopViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableView _view;
        private ShopView _shopView;
        private ShopItemCollectionViewController _itemCollectionViewController;
        private List<AppItemMessage> _shownItems = new List<AppItemMessage>();

        public ShopViewController() : this(0, 0, false)
        {
        }

        public ShopViewController(int panelIndex, int itemIndex, bool showHighlightArrow)
        {
            SelectedCategoryIndex = panelIndex;
            InitialItemIndex = itemIndex;
            ShowHighlightArrow = showHighlightArrow;
        }

        public int SelectedCategoryIndex { get; private set; }

        public int InitialItemIndex { get; private set; }

        public bool ShowHighlightArrow { get; set; }

        public static void Present(ShopViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ShopSlider", view =>
            {
                _view = view;
                HUDStack.Instance.Push(HUDStack.State.Edit);
                _shopView = view.GetComponent<ShopView>();
                _shopView.Configure(this);
                view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                view.SubscribeToViewEvents(this);
                view.Show();
            });
        }

        /// <summary>
        /// Closing the shop ends the item editing it was opened for.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            GameModeManager.Instance.DisableCurrentGameMode();
            MarkShownItemsSeen();
            _itemCollectionViewController.Cleanup();
            HUDStack.Instance.Remove(HUDStack.State.Edit);
            ViewPresentationManager.Instance.Remove(ShowView);
            view.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _view.UnsubscribeToViewEvents(this);
            _view = null;
        }

        public void CloseSlider()
        {
            if (_view != null)
            {
                _view.Hide();
            }
        }

        /// <summary>
        /// The tabs in slot order, so a tab's index is its category slot.
        /// </summary>
        public void PresentCategoryCollectionViewController(ShopCategoryCollectionView view)
        {
            var slots = new List<AppCategorySlotMessage>();
            for (int slot = 0; AppCategorySlotList.Instance.ContainsKey(slot); slot++)
            {
                slots.Add(AppCategorySlotList.Instance[slot]);
            }
            new ShopCategoryCollectionViewController(view, slots, this).ReloadData();
        }

        public void PresentItemCollectionViewController(ShopItemCollectionView view)
        {
            _itemCollectionViewController = new ShopItemCollectionViewController(view, this);
            ShowItemsOfSelectedCategory();
        }

        public void OnCategoryTapped(int index)
        {
            MarkShownItemsSeen();
            SelectedCategoryIndex = index;
            InitialItemIndex = 0;
            ShowItemsOfSelectedCategory();
        }

        /// <summary>
        /// Lifts a new item of this kind onto the board to be placed, in place of any item being
        /// edited; it is paid for (or taken from storage) only when the player confirms the spot.
        /// </summary>
        public void OnItemTapped(int itemId)
        {
            GameModeManager.Instance.DisableCurrentGameMode();
            Cell cell = BoardManager.Instance.CreateItem(itemId);
            cell.gameObject.GetOrAddComponent<EditableItemEditModeHandler>();
            var moveViewController = new ItemMoveViewController(cell.GetComponent<IEditableItem>());
            cell.gameObject.AddComponent<ShopItemPlacement>().OnPlacementEnded = () =>
            {
                moveViewController.Dismiss();
                _itemCollectionViewController.RefreshElementWithItemId(itemId);
                _shopView.DoViewIdle();
            };

            GameModeManager.Instance.EnableGameMode<EditableItemEditMode>(cell.GetComponents<IGameModeListener<EditableItemEditMode>>());
            moveViewController.Present(ViewPresentation.Immediate);
            _shopView.DoViewEdit();
        }

        private void ShowItemsOfSelectedCategory()
        {
            _shownItems = AppCategorySlotList.Instance.GetSortedShopItemsForCategorySlot(SelectedCategoryIndex);
            _itemCollectionViewController.RefreshShopItemList(_shownItems);
        }

        private void MarkShownItemsSeen()
        {
            foreach (AppItemMessage item in _shownItems)
            {
                SeenFlagManager.SetSeen(item.ItemId.ToString(), SeenFlagType.Item);
            }
        }
    }
}
