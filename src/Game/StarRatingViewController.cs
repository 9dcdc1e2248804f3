/*
 * Shows a dialog through the shared presentation queue and removes its queue entry once the dialog
 * is dismissed. Present pushes ShowView. ShowView pauses the main canvas behind a snapshot, builds
 * the dialog and subscribes this controller to its view events, so OnViewDismiss is called later.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using UnityEngine;

namespace Belsavel.Game
{
    public class StarRatingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        public static void Present(StarRatingViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerRegistry.MainViewManager.Create<Dialog>("5StarComingSoonDialog", delegate(Dialog dialog)
            {
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();

            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // The same ShowView method group on this instance was pushed, so delegate equality
            // matches the queued entry.
            ViewPresentationManager.Instance.Remove(ShowView);
        }
    }
}
