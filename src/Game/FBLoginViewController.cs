/*
 * Pushes ShowView to the view presentation manager, which builds the FBLoginDialog dialog, and
 * hands this controller to the view so the connect tap comes back here. When the dialog is
 * dismissed, the controller leaves the presentation queue and stops listening to the dialog's
 * events.
 */
using Belsavel.Social;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Asks the player to connect with Facebook. Connecting signs in and closes the dialog; a
    /// failed sign-in is reported by the failure dialog.
    /// </summary>
    public class FBLoginViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;

        public static void Present(FBLoginViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            // Runs when the presentation manager calls the pushed ShowView; the dialog is kept in
            // _dialog because Connect and OnViewDismiss both use it.
            ViewManagerRegistry.MainViewManager.Create<Dialog>("FBLoginDialog", dialog =>
            {
                _dialog = dialog;
                dialog.GetComponent<FBLoginView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Takes out the ShowView entry that Present pushed, so it is not presented again.
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public void Connect()
        {
            FacebookHelper.Instance.Login(profile => _dialog.Hide(), message =>
            {
                _dialog.Hide();
                FBLoginFailureViewController.Present(new FBLoginFailureViewController(), ViewPresentation.Immediate);
            });
        }
    }
}
