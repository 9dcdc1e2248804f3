using System;
using System.Linq;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Congratulates the player on the level just reached and shows a shop item it unlocked, which
    /// can be bought at once in the shop.
    /// </summary>
    public class LevelUpViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Raised once the dialog is gone, whichever way it closed.
        /// </summary>
        public static event Action OnLevelUpDismiss = delegate { };

        private Dialog _dialog;
        private int _level;
        private LevelUpUnlockedItemViewController _unlockedItemViewController;

        public LevelUpViewController()
        {
            _level = UserInfo.Instance.Level;
        }

        public static void Present(LevelUpViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        public int Level
        {
            get { return _level; }
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("LevelUpDialog", dialog =>
            {
                _dialog = dialog;
                HUDStack.Instance.Push(HUDStack.State.Hidden);

                LevelUpView view = dialog.GetComponent<LevelUpView>();
                view.Configure(this);
                _unlockedItemViewController = new LevelUpUnlockedItemViewController(this, view.UnlockedItemView, view.UnlockedItemSection, UnlockedShopItem());
                _unlockedItemViewController.Present();

                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            OnLevelUpDismiss();
        }

        public void Close()
        {
            _dialog.Hide();
        }

        /// <summary>
        /// The shop item of this level with the lowest id, or null when the level unlocks none.
        /// </summary>
        private AppItemMessage UnlockedShopItem()
        {
            return AppItemList.Instance.GetItemsUnlockedForLevel(_level)
                .Where(item => item.IsStoreItem)
                .OrderBy(item => item.ItemId)
                .FirstOrDefault();
        }

        public bool CanBuyInShop(int itemId)
        {
            int panelIndex = AppCategorySlotList.Instance.GetCategorySlotIndexForItemId(itemId);
            return panelIndex != -1 && AppCategorySlotList.Instance.GetItemIndex(panelIndex, itemId) != -1;
        }

        /// <summary>
        /// Closes the dialog and opens the shop with an arrow on the item.
        /// </summary>
        public void BuyUnlockedItem(int itemId)
        {
            Close();
            int panelIndex = AppCategorySlotList.Instance.GetCategorySlotIndexForItemId(itemId);
            int itemIndex = AppCategorySlotList.Instance.GetItemIndex(panelIndex, itemId);
            ShopViewController.Present(new ShopViewController(panelIndex, itemIndex, true), ViewPresentation.Immediate);
        }
    }
}
