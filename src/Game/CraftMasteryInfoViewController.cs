/*
 * Shows a mastery info dialog for one item. The constructor builds the item's view data right
 * away. Present queues ShowView with the presentation manager; ShowView creates the dialog,
 * configures it, enables Android back-button hiding and subscribes to its events. Dismissal
 * removes ShowView from the queue and unsubscribes.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CraftMasteryInfoViewController : IViewEventSubscriber, Belsavel.UI.IViewDismissSubscriber
    {
        private CraftMasteryInfoView _masteryInfoView;
        private CraftMasteryViewData _craftDataSource;

        public CraftMasteryInfoViewController(int itemId)
        {
            _craftDataSource = new CraftMasteryViewData(itemId);
        }

        public static void Present(CraftMasteryInfoViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Belsavel.UI.Dialog>("MasteryInfoDialog", delegate(Belsavel.UI.Dialog dialog)
            {
                _masteryInfoView = dialog.GetComponent<CraftMasteryInfoView>();
                _masteryInfoView.Configure(_craftDataSource);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Removes the same instance-method delegate that Present pushed, so the presentation
            // manager stops holding this dialog.
            ViewPresentationManager.Instance.Remove(this.ShowView);
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    }
}
