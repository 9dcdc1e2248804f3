/*
 * Asks for reminder consent in a dialog and runs one of two callbacks after it is dismissed.
 * _answer holds the callback to run: SetCallbacks starts it at onClose, and Accept and Close
 * overwrite it just before hiding. OnViewDismiss invokes it once the dialog is gone. Present
 * queues the dialog through the presentation manager, while PresentWithoutViewPresentation shows
 * it at once.
 */
using System;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game.UI
{
    /// <summary>
    /// Asks whether the player wants reminders before the device asks. The answer runs once the
    /// dialog is gone; closing it any other way counts as "later".
    /// </summary>
    public class PreAuthorizationViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;
        private Action _onAccept;
        private Action _onClose;
        private Action _answer;

        public static void Present(PreAuthorizationViewController controller, ViewPresentation type, Action onAccept, Action onClose)
        {
            controller.SetCallbacks(onAccept, onClose);
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        public static void PresentWithoutViewPresentation(PreAuthorizationViewController controller, Action onAccept, Action onClose)
        {
            controller.SetCallbacks(onAccept, onClose);
            controller.ShowView();
        }

        private void SetCallbacks(Action onAccept, Action onClose)
        {
            _onAccept = onAccept;
            _onClose = onClose;
            // Defaulting to onClose means a dismissal that goes through neither Accept nor Close
            // counts as later.
            _answer = onClose;
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("PreAuthorizationDialog", dialog =>
            {
                _dialog = dialog;
                dialog.GetComponent<PreAuthorizationView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void Accept()
        {
            // Set before Hide, so the chosen callback is in place whenever the dismissal arrives.
            _answer = _onAccept;
            _dialog.Hide();
        }

        public void Close()
        {
            _answer = _onClose;
            _dialog.Hide();
        }

        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            _answer();
        }
    }
}
