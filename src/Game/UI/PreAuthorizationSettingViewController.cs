/*
 * Shows the reminder settings dialog through the presentation queue. The enable button turns all
 * local notifications on and hides the dialog. The dismissal then runs OnViewDismiss, which
 * removes the queue entry, unsubscribes from the dialog's events and runs the close callback.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game.UI
{
    /// <summary>
    /// Offers to turn the game's reminders on; the close callback runs when the dialog is gone.
    /// </summary>
    public class PreAuthorizationSettingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;
        private Action _onClose;

        public PreAuthorizationSettingViewController(Action onClose)
        {
            _onClose = onClose;
        }

        public static void Present(PreAuthorizationSettingViewController controller)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, ViewPresentation.Immediate);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("PreAuthorizationSettingDialog", dialog =>
            {
                _dialog = dialog;
                dialog.GetComponent<PreAuthorizationSettingView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void EnableNotifications()
        {
            UserInfo.Instance.AllLocalNotificationEnabled = true;
            _dialog.Hide();
        }

        public void OnViewDismiss(GameObject view)
        {
            // Removes the entry pushed in Present, matched by the same ShowView method.
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            // _onClose runs after the dialog is gone, whether or not notifications were enabled.
            _onClose();
        }
    }
}
