/*
 * Runs the grocer upgrade dialog and serves as the data source for its view and its parts list.
 * The constructor subscribes to the upgrade model's change event and creates a pool of
 * parts-needed item controllers, with this object as the pool's delegate. Present queues ShowView
 * with the presentation manager, and ShowView builds the dialog, hides the HUD and configures the
 * view. InitializeItemViewControllers must supply the parts container before the pool builds
 * cells, because MakePoolableViewController parents each cell under it. Model changes and a
 * successful buy-all refresh the pool and then the view, and OnViewDismiss undoes the HUD push,
 * the queued presentation and both subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game {
    public class GrocerUpgradeViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber {
        private GrocerUpgradeView _upgradeView;
        private RectTransform _partsContainer;
        private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
        private GrocerElementInventoryModel _grocerModel;
        private GrocerUpgradeModel _upgradeModel;

        /// <summary>
        /// Indexed by the grocer's DisplayOrder in UpgradeSoundFileName, so the order of entries
        /// decides which grocer gets which sound.
        /// </summary>
        private string[] kGrocerUpgradeSounds = {
            "sfx_grocer_upgrade.ogg",
            "sfx_fruit_upgrade.ogg",
            "sfx_drygood_upgrade.ogg",
        };


        /// <summary>
        /// The UpgradeModelChanged subscription made here is removed only in OnViewDismiss.
        /// </summary>
        public GrocerUpgradeViewController(GrocerElementInventoryModel inModel) {
            _grocerModel = inModel;
            _upgradeModel = _grocerModel.UpgradeModel;
            _upgradeModel.UpgradeModelChanged += OnUpgradeModelChanged;

            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }

        public static void Present(GrocerUpgradeViewController controller, ViewPresentation type) {
            // ShowView is passed as the queued delegate, and OnViewDismiss removes that same
            // delegate from the manager.
            ViewPresentationManager.Instance.Push(controller.ShowView, type, 0.0f);
        }

        void ShowView() {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerUpgradeDialog", delegate(Dialog dialog) {
                // Pushing Hidden here is paired with the Remove of Hidden in OnViewDismiss, so the
                // HUD comes back when the dialog closes.
                HUDStack.Instance.Push(HUDStack.State.Hidden);

                _upgradeView = dialog.GetComponent<GrocerUpgradeView>();
                _upgradeView.Configure(this);

                dialog.gameObject.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }
        /// <summary>
        /// The pool is refreshed before the view is reconfigured, so the parts cells match
        /// PartsForUpgrade when the view reads its properties again.
        /// </summary>
        void Refresh() {
            _partsNeededViewControllerPool.Refresh();
            _upgradeView.Configure(this);
        }
        /// <summary>
        /// Tears down everything ShowView and the constructor set up: pooled cells, the Hidden HUD
        /// state, the queued presentation, and the model and view-event subscriptions.
        /// </summary>
        public void OnViewDismiss(GameObject view) {
            _partsNeededViewControllerPool.Clear();
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);
            _upgradeModel.UpgradeModelChanged -= OnUpgradeModelChanged;
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    
        /// <summary>
        /// The index runs from 0 to PoolCount - 1 and selects the part from PartsForUpgrade.
        /// _partsContainer is null until InitializeItemViewControllers has run.
        /// </summary>
        public PartsNeededItemViewController MakePoolableViewController(int index) {
            return new PartsNeededItemViewController(_partsContainer.gameObject, _upgradeModel.PartsForUpgrade[index], "GrocerPartsNeededItemCell");
        }

        /// <summary>
        /// Reused cells are rebound to the part at the new index rather than rebuilt.
        /// </summary>
        public void RefreshPoolableViewController(PartsNeededItemViewController viewController, int index) {
            viewController.Part = _upgradeModel.PartsForUpgrade[index];
            viewController.Refresh();
        }

        public int PoolCount {
            get { return _upgradeModel.PartsForUpgrade.Count; }
        }

        public void CloseDialog() {
            _upgradeView.GetComponent<Dialog>().Hide();
        }

        public void InitializeItemViewControllers(RectTransform partsContainer) {
            _partsContainer = partsContainer;
            _partsNeededViewControllerPool.Refresh();
        }

        void OnUpgradeModelChanged(GrocerUpgradeModel sender) {
            Refresh();
        }

        #region GrocerUpgradeDialog Properties

        public string GrocerName {
            get { return _grocerModel.GrocerName; }
        }
        public int BuyAllCost {
            get { return _upgradeModel.BuyAllCost; }
        }
        public bool NeedsParts {
            get { return _upgradeModel.NeedsParts; }
        }
        public bool NeedsOnlyCurrency {
            get { return _upgradeModel.PartsForUpgrade.NeedsOnlyCurrency; }
        }
        public int MaxStock {
            get { return _grocerModel.MaxStock; }
        }
        public int UpgradedMaxStock {
            get { return _upgradeModel.UpgradedMaxStock; }
        }
        public string UpgradeInfoText {
            // Shows the stock gained by upgrading. For example, MaxStock 10 and UpgradedMaxStock
            // 15 format the info string with 5.
            get { return string.Format(AppSharedStrings.GrocerUpgradeInfoString, UpgradedMaxStock - MaxStock); }
        }
        /// <summary>
        /// DisplayOrder 0, 1 or 2 picks the matching entry, so 1 gives "sfx_fruit_upgrade.ogg". A
        /// DisplayOrder of 3 or more falls back to the first sound.
        /// </summary>
        public string UpgradeSoundFileName {
            get {
                if (_grocerModel.DisplayOrder < kGrocerUpgradeSounds.Length)
                    return kGrocerUpgradeSounds[_grocerModel.DisplayOrder];
                
                return kGrocerUpgradeSounds[0];
            }
        }
        #endregion


        #region GrocerUpgradeDialog Actions

        public void OnBuyAllTapped() {
            // The pool and view refresh only when BuyAllParts reports success. On failure nothing
            // on screen changes.
            if (_upgradeModel.BuyAllParts()) {
                Refresh();
            }
        }
        /// <summary>
        /// The grocer model performs the upgrade before the dialog is hidden.
        /// </summary>
        public void OnUpgradeTapped() {
            _grocerModel.UpgradeCellItem();
            CloseDialog();       
        }
        public void OnInfoTapped() {
            PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
        }
        #endregion

    }
}
