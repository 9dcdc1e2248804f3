/*
 * Base for dialogs that only inform, built from a prefab name. A subclass calls Push to queue
 * ShowView, which creates the dialog, adds back-button hiding, subscribes to its events and shows
 * it. On dismissal the queued entry is removed and the subscription dropped. The prefab name is
 * the only state.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A dialog that only informs: shown through the presentation queue, closed with its button or
    /// the back button.
    /// </summary>
    public abstract class NoticeViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly string _prefabName;

        protected NoticeViewController(string prefabName)
        {
            _prefabName = prefabName;
        }

        protected static void Push(NoticeViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, dialog =>
            {
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Remove receives a delegate to the same instance method that Push queued, and such
            // delegates compare equal, so the queued entry is matched.
            ViewPresentationManager.Instance.Remove(ShowView);
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    }
}
