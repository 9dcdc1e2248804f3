/*
 * The controller is built with a model, a view and a highlight flag, and stays inert until Present
 * runs ShowView. ShowView binds the view, creates the items controller and subscribes to the
 * static upgrade event, so Present must come before any tap reaches OnItemTapped. Every tap routes
 * through the model, then reloads the collection. Dismiss is the required counterpart: it drops
 * the static subscription and undoes any highlight arrow.
 */
using Belsavel.Actions;
using Belsavel.JalneLio;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Drives one grocer of the popup. A tap on an ingredient unlocks it first, restocks it with
    /// gems once its stock is used up, and otherwise buys one unit with coins; a shortfall opens
    /// the matching upsell.
    /// </summary>
    public class GrocerElementViewController
    {
        /// <summary>
        /// Tag written into the gem upsell's tracking data when a restock falls short.
        /// </summary>
        private const string kRestockTrackingViewDetail = "SpeedUp";
        /// <summary>
        /// Tag written into the gem upsell's tracking data when an unlock falls short of gems.
        /// </summary>
        private const string kUnlockTrackingViewDetail = "GemItems";

        private GrocerElementInventoryModel _model;
        private GrocerElementView _view;
        /// <summary>
        /// Read only once, in ShowView, to decide whether the upgrade arrow plays.
        /// </summary>
        private bool _showHighlightArrow;
        /// <summary>
        /// Null until ShowView runs. OnItemTapped and OnGrocerModelUpgraded both call it without a
        /// check.
        /// </summary>
        private GrocerElementCollectionViewController _itemsController;
        /// <summary>
        /// Non-null only while the arrow is playing, so Dismiss knows whether there is anything to
        /// undo.
        /// </summary>
        private GameActionHighlightTransform _highlightAction;

        public GrocerElementViewController(GrocerElementInventoryModel model, GrocerElementView view, bool showHighlightArrow)
        {
            _model = model;
            _view = view;
            _showHighlightArrow = showHighlightArrow;
        }

        public static void Present(GrocerElementViewController controller)
        {
            controller.ShowView();
        }

        public GrocerElementInventoryModel Model
        {
            get { return _model; }
        }

        public bool ShouldShowUpgrade
        {
            // The upgrade shows only when the model allows the container and an upgrade actually
            // exists.
            get { return _model.ShouldShowUpgradeContainer && _model.UpgradeModel.HasUpgrade; }
        }

        /// <summary>
        /// A quest that asks for the upgrade points the arrow at its button.
        /// </summary>
        private void ShowView()
        {
            _view.Configure(this);
            _itemsController = new GrocerElementCollectionViewController(_view.ItemCollectionView, this);
            _itemsController.ReloadData();
            // The event is static, so the controller stays referenced by it until Dismiss removes
            // the handler.
            GrocerElementInventoryModel.GrocerModelUpgraded += OnGrocerModelUpgraded;

            if (_showHighlightArrow && ShouldShowUpgrade)
            {
                _highlightAction = new GameActionHighlightTransform(_view.UpgradeButtonTransform);
                _highlightAction.Execute();
            }
        }

        public void Dismiss()
        {
            GrocerElementInventoryModel.GrocerModelUpgraded -= OnGrocerModelUpgraded;
            if (_highlightAction != null)
            {
                _highlightAction.Undo();
                _highlightAction = null;
            }
        }

        private void OnGrocerModelUpgraded(GrocerElementInventoryModel sender)
        {
            // Every grocer raises the same static event, so only this controller's own model
            // triggers a refresh.
            if (sender == _model)
            {
                _view.Configure(this);
                _itemsController.ReloadData();
            }
        }

        /// <summary>
        /// Below the upgrade's level the grocer says when it unlocks instead of opening the dialog.
        /// </summary>
        public void OnUpgradeTapped()
        {
            GrocerUpgradeModel upgrade = _model.UpgradeModel;
            if (!upgrade.IsUpgradeUnlocked)
            {
                string message = string.Format(AppSharedStrings.ItemLockedMessageFormat, upgrade.UpgradedItem.BaseItem.name, upgrade.UpgradeUnlockLevel);
                MessageViewController.Present(new MessageViewController(AppSharedStrings.FailMessageTitle, message, "MessageDialog"));
                return;
            }
            GrocerUpgradeViewController.Present(new GrocerUpgradeViewController(_model), ViewPresentation.Immediate);
        }

        public void OnItemTapped(int index)
        {
            // The index comes straight from the collection cell and is not range-checked here.
            GrocerItem item = _model.GrocerItems[index];
            if (!_model.IsGrocerItemAlreadyUnlocked(item))
            {
                Unlock(item, index);
            }
            else if (_model.MaxStock <= item.InventoryUsed)
            {
                Restock(item);
            }
            else
            {
                Purchase(item, index);
            }
            // The reload runs after every branch, including failed ones, so the cells reflect the
            // model's current state.
            _itemsController.ReloadData();
        }

        private void Purchase(GrocerItem item, int index)
        {
            if (_model.PurchaseGrocerItem(item))
            {
                // Only a successful purchase marks the cell for the jiggle shown on reload.
                _model.JiggleItemIndex = index;
            }
            else if (_model.IsStorageFullForItem(item))
            {
                StorageFullViewController.Present(new StorageFullViewController(_itemsController.ReloadData), ViewPresentation.Immediate);
            }
            else if (!_model.CanAffordPurchase(item))
            {
                // The retry callback replays the whole tap routing for the same index, so a
                // changed state is routed afresh.
                NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(_model.PurchaseCurrencyMissing(item), () => OnItemTapped(index)), ViewPresentation.Immediate);
            }
        }

        private void Restock(GrocerItem item)
        {
            // The upsell opens only when the restock fails and the gems are short. A failed but
            // affordable restock shows nothing.
            if (!_model.PurchaseRestockGrocerItem(item) && !_model.CanAffordRestock(item))
            {
                PresentNotEnoughGems(_model.RestockCurrencyMissing(item), kRestockTrackingViewDetail, item.ItemId);
            }
        }

        private void Unlock(GrocerItem item, int index)
        {
            if (_model.UnlockGrocerItem(item))
            {
                return;
            }
            // Coins are checked before gems, so when both are short the coin dialog opens first.
            if (!_model.CanAffordUnlockCash(item))
            {
                NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(_model.UnlockCashCurrencyMissing(item), () => OnItemTapped(index)), ViewPresentation.Immediate);
            }
            else if (!_model.CanAffordUnlockGem(item))
            {
                PresentNotEnoughGems(_model.UnlockGemCurrencyMissing(item), kUnlockTrackingViewDetail, item.ItemId);
            }
        }

        private void PresentNotEnoughGems(int gemsMissing, string viewDetail, int itemId)
        {
            // The tracking data may be absent. The gem dialog still opens and receives the null.
            JalneLioIAPTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
            if (trackData != null)
            {
                trackData.ViewDetail = viewDetail;
                trackData.TargetItemId = itemId;
            }
            NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemsMissing, trackData), ViewPresentation.Immediate);
        }
    }
}
