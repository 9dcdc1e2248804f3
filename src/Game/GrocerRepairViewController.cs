/*
 * Runs the grocer repair dialog. It exposes repair cost data from a GrocerShopBehaviour and fills
 * the dialog's parts list through a ViewControllerPool that uses this class as its delegate. The
 * calls must happen in order: Present queues ShowView, which configures the view. The view's
 * show-begin then calls InitializeItemViews, which stores the parts container and refreshes the
 * pool. The pool reads PoolCount and creates one cell per part. Buying all parts refreshes the
 * list and the view. OnViewDismiss clears the pool and releases the view.
 */
using UnityEngine;

using Belsavel.Game;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
    public class GrocerRepairViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {

        /// <summary>
        /// Detail string written into the purchase tracking data when buy-all fails for lack of
        /// currency.
        /// </summary>
        private const string kTrackingViewDetail = "Upgrade";

        GrocerRepairView _repairView;
        GrocerShopBehaviour _behaviour;
        RectTransform _partsContainer;
        ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;

        public GrocerRepairViewController(GrocerShopBehaviour behaviour)
        {
            _behaviour = behaviour;
            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }

        #region Data Properties

        public bool NeedsParts {
            get{ return _behaviour.NeedsParts; }
        }

        public bool NeedsOnlyCurrency {
            get{ return _behaviour.PartsForRepair.NeedsOnlyCurrency; }
        }

        public int BuyAllCost {
            get{ return _behaviour.BuyAllCost; }
        }

        #endregion

        #region IViewController

        public static void Present(GrocerRepairViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type, 0f); 
        }

        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerRepairDialog", (dialog) =>
            {
                HUDStack.Instance.Push(HUDStack.State.Currency);

                _repairView = dialog.GetComponent<GrocerRepairView>();
                _repairView.Configure(this);

                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

                dialog.SubscribeToViewEvents(this);

                dialog.Show();
            });
        }

        void Refresh()
        {
            _partsNeededViewControllerPool.Refresh();
            _repairView.Configure(this);
        }

        #endregion

        #region IPooledViewControllerDataProvider

        public PartsNeededItemViewController MakePoolableViewController(int index)
        {
            // Cells are parented under _partsContainer, so InitializeItemViews must have run
            // first.
            return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForRepair[index], "GrocerPartsNeededItemCell");
        }

        public void RefreshPoolableViewController(PartsNeededItemViewController viewController, int index)
        {
            viewController.Part = _behaviour.PartsForRepair[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            get { return _behaviour.PartsForRepair.Count; }
        }

        #endregion

        #region IViewEventSubscriber

        public void OnViewDismiss(GameObject view)
        {
            // Clearing comes first so the part cells are released before the view reference is
            // dropped below.
            _partsNeededViewControllerPool.Clear();

            HUDStack.Instance.Remove(HUDStack.State.Currency);
            ViewPresentationManager.Instance.Remove(ShowView);

            _repairView = null;

            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        #endregion

        public void InitializeItemViews(RectTransform partsContainer)
        {
            _partsContainer = partsContainer;
            _partsNeededViewControllerPool.Refresh();
        }

        #region Callbacks

        public void CloseDialog ()
        {
            _repairView.GetComponent<Dialog>().Hide ();
        }

        #endregion

        #region Callbacks

        public void OnBuyAll ()
        {
            // On success the pool and the view are rebuilt, so the buy-all button gives way to
            // repair-now if NeedsParts is now false.
            if (_behaviour.BuyAllParts ())
            {
                Refresh ();
            }
            else
            {
                // On failure the missing currency amount goes to the not-enough-gems dialog. It
                // also gets the tracking data, tagged for this item, when the logger returns some;
                // if the logger returns null, null is passed on.
                int amountNeeded = _behaviour.BuyAllPartsCurrencyMissing;
                
                // Tracking
                JalneLioIAPTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
                if (trackData != null) {
                    trackData.ViewDetail = kTrackingViewDetail;
                    trackData.TargetItemId = _behaviour.ItemId;
                }
                
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(amountNeeded, trackData), ViewPresentation.Immediate);
            }
        }

        public void OnRepair ()
        {
            // The dialog closes only when the repair call reports success; otherwise it stays open
            // unchanged.
            if (_behaviour.RepairItem ())
            {
                CloseDialog ();
            }
        }

        public void OnShowPartInfo ()
        {
            PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
        }

        #endregion
    }
}
