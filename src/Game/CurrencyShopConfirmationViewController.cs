/*
 * Shows the purchase confirmation dialog and reports its dismissal. Present queues ShowView with
 * the presentation manager. ShowView creates the dialog, configures it from the stored image path,
 * amount and favor flag, enables Android back-button hiding and subscribes. On dismissal it
 * removes ShowView from the queue, runs the optional callback, then unsubscribes.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using System;

namespace Belsavel.Game
{
    public class CurrencyShopConfirmationViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        string _itemImagePath;
        int _itemAmount;
        bool _isFavor;
        Action _viewDismissedCallback;

        public CurrencyShopConfirmationViewController(string itemImagePath, int itemAmount, bool isFavor, Action viewDismissedCallback)
        {
            _itemImagePath = itemImagePath;
            _itemAmount = itemAmount;
            _isFavor = isFavor;
            _viewDismissedCallback = viewDismissedCallback;
        }

        /// <summary>
        /// With this constructor the callback stays null, and dismissing the dialog calls nothing.
        /// </summary>
        public CurrencyShopConfirmationViewController()
        {
        }

        public static void Present(CurrencyShopConfirmationViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("CurrencyShopConfirmationDialog", delegate (Dialog dialog)
            {
                CurrencyShopConfirmationView confirmationView = dialog.GetComponent<CurrencyShopConfirmationView>();
                // With the parameterless constructor the config carries a null image path, an
                // amount of 0 and the favor flag off.
                confirmationView.Configure(new CurrencyShopConfirmationViewConfig()
                {
                    itemImagePath = _itemImagePath,
                    itemAmount = _itemAmount,
                    isFavor = _isFavor
                });
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // The callback runs after ShowView has left the presentation queue and before this
            // subscriber is removed from the dialog.
            ViewPresentationManager.Instance.Remove(this.ShowView);
            if (_viewDismissedCallback != null)
            {
                _viewDismissedCallback();
            }
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    }
}
