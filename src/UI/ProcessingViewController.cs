using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// The waiting spinner dialog shown while a request is out. One at a time: a new Present
    /// replaces the last, and the static Dismiss takes the current one away (queued or shown).
    /// </summary>
    public class ProcessingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private static ProcessingViewController s_current;

        private readonly string _prefab;
        private Dialog _dialog;

        public ProcessingViewController(string prefab)
        {
            _prefab = prefab;
        }

        public static void Present(ProcessingViewController controller, ViewPresentation type = ViewPresentation.Immediate)
        {
            Dismiss();
            s_current = controller;
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        public static void Dismiss()
        {
            ProcessingViewController current = s_current;
            if (current == null)
            {
                return;
            }
            s_current = null;
            ViewPresentationManager.Instance.Remove(current.ShowView);
            if (current._dialog != null)
            {
                current._dialog.Hide();
            }
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefab, dialog =>
            {
                _dialog = dialog;
                dialog.GetOrAddComponent<AndroidBackNoOpBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            _dialog = null;
        }
    }
}
