/*
 * Runs the not-enough-currency dialog for gems. ShowView is queued on ViewPresentationManager; it
 * creates the dialog, pushes the Currency HUD state and hands this object to the view as data
 * source and delegate. When the view calls InitializeItemViews, packages for the shortfall are
 * requested, sorted by price, and the pool is refreshed to build cells for the first few.
 * Purchases go through OnPurchasePressed. Dismissal pops the HUD state, removes the queued entry,
 * clears the pool and unsubscribes.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.CurrencyShop;
using Belsavel.JalneLio;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The gem upsell shown when gems are short: at most two gem packages that cover the shortfall.
    /// A purchase reports to the tracking data the caller handed over.
    /// </summary>
    public class NotEnoughGemsViewController : ICurrencyShopItemDataSource, ICurrencyShopDelegate, INotEnoughCurrencyDataSource, INotEnoughCurrencyDelegate, IViewControllerPoolDelegate<CurrencyShopItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kCellName = "CurrencyShopGemCell";
        /// <summary>
        /// The list is sorted by ascending price, so only the two cheapest packages get cells.
        /// </summary>
        private const int kMaxOffers = 2;

        private Dialog _dialog;
        private RectTransform _shopItemViewsContainer;
        private ViewControllerPool<CurrencyShopItemViewController> _pool;
        /// <summary>
        /// The list stays empty until the package callback arrives, so PoolCount is 0 and no cells
        /// are built before then.
        /// </summary>
        private List<ICurrencyShopItem> _gemPurchaseables = new List<ICurrencyShopItem>();
        private int _gemsMissing;
        private JalneLioIAPTrackData _trackData;

        public NotEnoughGemsViewController(int gemsMissing, JalneLioIAPTrackData trackData)
        {
            _gemsMissing = gemsMissing;
            _trackData = trackData;
            _pool = new ViewControllerPool<CurrencyShopItemViewController>(this);
        }

        public static void Present(NotEnoughGemsViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type, 0f);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("NotEnoughCurrencyDialog", dialog =>
            {
                _dialog = dialog;
                HUDStack.Instance.Push(HUDStack.State.Currency);
                _dialog.GetComponent<NotEnoughCurrencyView>().Configure(this);
                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _dialog.SubscribeToViewEvents(this);
                _dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Currency);
            ViewPresentationManager.Instance.Remove(ShowView);
            // The pooled cell controllers are cleared together with the dialog.
            _pool.Clear();
            _dialog.UnsubscribeToViewEvents(this);
        }

        #region INotEnoughCurrencyDataSource

        public string HeaderText
        {
            get { return AppSharedStrings.GemStore; }
        }

        public string RequiredActionText
        {
            get { return AppStrings.Instance.StringForKey("CURRENCY:UPSELL_GEMS_BODY", _gemsMissing); }
        }

        public bool ShouldShowMultiOptionDescriptor
        {
            get { return true; }
        }

        public INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate
        {
            get { return this; }
        }

        #endregion

        #region INotEnoughCurrencyDelegate

        /// <summary>
        /// The cells appear once the store has listed its gem packages.
        /// </summary>
        public void InitializeItemViews(RectTransform partsContainer)
        {
            _shopItemViewsContainer = partsContainer;
            CurrencyPackageFactory.Instance.GetFavorPackages(_gemsMissing, items =>
            {
                _gemPurchaseables = items;
                // The sort happens in place and ascending by price, so the pool's low indexes, the
                // only ones shown, are the cheapest packages.
                _gemPurchaseables.Sort((a, b) => a.Price.CompareTo(b.Price));
                _pool.Refresh();
            });
        }

        public void OnClosePressed()
        {
            _dialog.Hide();
        }

        #endregion

        #region Pool and shop cells

        public CurrencyShopItemViewController MakePoolableViewController(int index)
        {
            // The pool asks only for indexes below PoolCount, which is never more than the list's
            // length.
            return new CurrencyShopItemViewController(_shopItemViewsContainer.gameObject, this, this, _gemPurchaseables[index], kCellName, true, index);
        }

        public void RefreshPoolableViewController(CurrencyShopItemViewController viewController, int index)
        {
            viewController.Refresh();
        }

        public int PoolCount
        {
            // For example, 5 packages give 2 cells, 1 package gives 1 cell, and none gives 0.
            get { return Math.Min(kMaxOffers, _gemPurchaseables.Count); }
        }

        public int BonusAmount(int itemIndex)
        {
            // No cell shows a bonus amount.
            return 0;
        }

        /// <summary>
        /// The cell waits while the store answers. A bought package is tracked and closes the
        /// dialog; a failure is shown and the dialog stays open.
        /// </summary>
        public void OnPurchasePressed(ICurrencyShopItem item, int index)
        {
            // The cell is taken before the asynchronous purchase so that every callback acts on
            // that same cell.
            CurrencyShopItemViewController cell = _pool[index];
            cell.HandlePurchasePending();
            // The success path does not restore the cell, because the dialog closes. The error
            // path restores the cell before showing the message, and the third callback only
            // restores the cell.
            item.Purchase(successMessage =>
            {
                // The caller may pass no tracking data; in that case the purchase is simply not
                // reported.
                if (_trackData != null)
                {
                    _trackData.Send();
                }
                _dialog.Hide();
            },
            errorMessage =>
            {
                cell.HandlePurchaseComplete();
                MessageViewController.Present(new MessageViewController(AppSharedStrings.FailMessageTitle, errorMessage, "MessageDialog"));
            },
            cell.HandlePurchaseComplete);
        }

        #endregion
    }
}
