/*
 * Queues the login failure dialog with the presentation manager. Once the dialog is shown, the
 * controller keeps it and subscribes to its events; on dismissal it takes its entry off the queue
 * and drops the dialog.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>Tells the player the Facebook login failed ("FBLoginFailureDialog").</summary>
    public class FBLoginFailureViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;

        public static void Present(FBLoginFailureViewController controller, ViewPresentation type)
        {
            // ShowView is pushed rather than called, so the manager decides when it runs.
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("FBLoginFailureDialog", dialog =>
            {
                _dialog = dialog;
                dialog.GetComponent<FBLoginFailureView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void CloseDialog()
        {
            // Before the dialog is created, or after it is dismissed, closing does nothing.
            if (_dialog != null)
            {
                _dialog.Hide();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            // Takes this view's entry off the presentation queue.
            ViewPresentationManager.Instance.Remove(ShowView);
            // Unsubscribing needs the dialog reference, so it has to come before the reference is
            // cleared.
            _dialog.UnsubscribeToViewEvents(this);
            _dialog = null;
        }
    }
}
