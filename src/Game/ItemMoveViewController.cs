/*
 * Runs the move view shown over an editable board item, covering buying, rotating and cancelling.
 * Present queues ShowView with the presentation manager. ShowView reuses or creates the view,
 * configures it, pins it to the item's transform and subscribes for dismissal; OnViewDismiss
 * undoes the queue entry, the subscription and the follow component. Buying first tries to add the
 * item, and if that fails it checks the price in cash or favor points and opens the matching
 * shortfall view. A confirmed purchase marks the item bought, commits its position and ends the
 * current game mode, which cancelling also does.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using Belsavel.GameModes;
using Belsavel.Quests;
using Belsavel.JalneLio;
using Belsavel.Items;

namespace Belsavel.Game
{
    public class ItemMoveViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        const string kTrackingViewDetail = "GemItems";
        const string kFloatingTextImagePrefab = "FloatingTextPurchased";

        ReusableView _reusableView;
        bool _isBought = false;
        ItemMoveView _itemMoveView;
        /// <summary>
        /// Set by the constructor and replaced whenever Configure receives a new item.
        /// </summary>
        CellBoard.IEditableItem _item;

        public ItemMoveViewController( CellBoard.IEditableItem inItem)
        {
            _item = inItem;
        }

        public void Present(ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ItemMoveView", (ReusableView reusableView) => 
            {
                _reusableView = reusableView;

                // The bought flag resets every time the view is shown.
                _isBought = false;
                _itemMoveView = reusableView.GetComponent<ItemMoveView>();
                _itemMoveView.Configure(this);

                _itemMoveView.BuyEnabled(IsBuyEnabled());
                _itemMoveView.VerifyEnabled();
                // The view follows the item through a FollowTransformUIObject added here, which
                // OnViewDismiss removes.
                SetToFollow(_item.ObjectTransform);

                _reusableView.SubscribeToViewEvents(this);

                _reusableView.Show();
            });
        }

        public void SetActive(bool active)
        {
            if (_itemMoveView != null)
            {
                _itemMoveView.SetActive(active);
            }
        }

        public void Dismiss()
        {
            if (_reusableView != null)
            {
                _reusableView.Hide();
            }
        }

        #region IViewEventSubscriber Methods
        public void Configure(MonoBehaviour data)
        {
            // The cast throws if the given MonoBehaviour is not an IEditableItem.
            _item = (CellBoard.IEditableItem)data;
        }

        #endregion

        #region IViewDismissSubscriber Methods
        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            // Clears the presentation queue entry that Present added.
            ViewPresentationManager.Instance.Remove(ShowView);
            _reusableView.UnsubscribeToViewEvents(this);

            _reusableView = null;

            if (view != null)
            {
                // Removes the follower that SetToFollow added, so the next showing, which adds a
                // new one, does not leave two on the view.
                view.gameObject.RemoveComponent<FollowTransformUIObject>();
            }
        }
        #endregion

        public bool IsWallItem()
        {
            AppItemMessage item = AppItemMessage.LoadById(_item.ItemId);

            if (item.IsWall || item.IsWallDeco || item.IsDoor)
            {
                return true;
            }

            return false;
        }

        public bool IsRotateEnabled()
        {
            return _item.CanRotateEditableItem();
        }

        public bool IsBuyEnabled()
        {
            return _item.IsItemPlacementValid();
        }

        public void BuyEnabled(bool isEnabled)
        {
            _itemMoveView.BuyEnabled(isEnabled);
        }

        public bool IsBought()
        {
            return _isBought;
        }

        public void SetToFollow(Transform targetTransform)
        {
            var follow = _itemMoveView.gameObject.AddComponent<FollowTransformUIObject>();
            follow.TargetTransform = targetTransform;
        }

        public void BuyTapped()
        {
            // Handed only to the coin shortfall view, which may run it later; a successful add
            // then shows the cost and confirms the purchase.
            Action onAddItemSuccess = () =>
            {
                if (_item.AddItem())
                {
                    DisplayFeedback();
                    HandlePurchaseConfirmed();
                }
            };

            // An item already held in board storage is placed without the purchase feedback.
            if (BoardStorageManager.Instance.HasItem(_item.ItemId) && _item.AddItem())
            {
                HandlePurchaseConfirmed();
                return;
            }

            // For any other item, a successful add shows the price paid before confirming.
            if (_item.AddItem()) 
            {
                DisplayFeedback();
                HandlePurchaseConfirmed();
            } else {
                CellBoardItemList items = CellBoardItemList.Instance;
                // An item id missing from CellBoardItemList ends the tap with nothing shown.
                if (!items.ContainsKey(_item.ItemId))
                {
                    return;
                }

                ICellBoardItemMessage itemData = items[_item.ItemId];
                // Items priced in favor points are checked against favorCost, and all others
                // against their cash cost; if the user can afford it and the add still failed, no
                // view opens.
                if (itemData.GetCurrencyType() == CurrencyManager.CurrencyType.FAVORPOINTS)
                {
                    if (!CurrencyManager.Instance.CheckIfUserCanAfford(itemData.CellBoardItem.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
                    {
                        // The favor shortfall and tracking data go to the not-enough-gems view;
                        // the tracking fields are filled only when the logger returns data.
                        int gemsMissing = CurrencyManager.Instance.CurrencyMissing(itemData.CellBoardItem.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
                        JalneLioIAPTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
                        if (trackData != null) {
                            trackData.ViewDetail = kTrackingViewDetail;
                            trackData.TargetItemId = _item.ItemId;
                        }
                        NotEnoughGemsViewController.Present(
                            new NotEnoughGemsViewController(gemsMissing, trackData),
                            ViewPresentation.Immediate);
                    }
                }
                else if (!CurrencyManager.Instance.CheckIfUserCanAfford(itemData.CellBoardItem.cost, CurrencyManager.CurrencyType.CASH))
                {
                    int coinsMissing = CurrencyManager.Instance.CurrencyMissing(itemData.CellBoardItem.cost, CurrencyManager.CurrencyType.CASH);
                    NotEnoughCoinsViewController.Present(
                        new NotEnoughCoinsViewController(coinsMissing, onAddItemSuccess),
                        ViewPresentation.Immediate
                    );
                }
            }
        }

        void DisplayFeedback()
        {
            CellBoardItemList items = CellBoardItemList.Instance;
            ICellBoardItemMessage itemData = items[_item.ItemId];
            // Feedback shows the favor cost with a gem icon, or the cash cost with a coin icon, at
            // the move view's position.
            if (itemData.GetCurrencyType() == CurrencyManager.CurrencyType.FAVORPOINTS)
            {
            ShowItemPurchasedMessage(this._itemMoveView.transform.position,
                itemData.CellBoardItem.favorCost.ToString(),
                "icon_gem_small.png");
            } else {
                ShowItemPurchasedMessage(this._itemMoveView.transform.position,
                itemData.CellBoardItem.cost.ToString(),
                "icon_coin_small.png");
            }
        }

        public void RotateTapped()
        {
            _item.RotateEditableItem();
        }

        public void HandleRotateComplete()
        {
            // Lets the view rerun its enabled check once rotation finishes.
            _itemMoveView.VerifyEnabled();
        }

        public void CancelTapped()
        {
			GameModeManager.Instance.DisableCurrentGameMode();
        }

        #region Private Methods
        private void HandlePurchaseConfirmed()
        {
            // The flag is set before the position is committed and the mode is disabled, so
            // IsBought already reads true during either step.
            _isBought = true;
            _item.CommitPosition();
			GameModeManager.Instance.DisableCurrentGameMode();
        }

        private void ShowItemPurchasedMessage(Vector3 pos, string cost, string currencyImage)
        {
            UISpaceFloatingTextViewController.Present(new UISpaceFloatingTextViewController(kFloatingTextImagePrefab, pos, cost, currencyImage));
        }

        #endregion

    }
}
