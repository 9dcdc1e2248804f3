/*
 * Present queues ShowView, and ShowView makes the dialog from Prefab, configures its MessageView
 * with this controller, subscribes to its events and shows it. A button press goes through Close,
 * which records that button's action and hides the dialog. Hiding leads to OnViewDismiss, which
 * takes ShowView off the queue and lets go of the dialog. Only after that does it run the recorded
 * action and then the post-dismiss callback, so an action may present another dialog.
 */
using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A message dialog: title, body, a primary button and an optional secondary one (shown when it
    /// has a text or an action), and a close button when asked for. A button hides the dialog and
    /// then runs its action; the post-dismiss callback runs after every dismissal.
    /// </summary>
    public class MessageViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private Dialog _dialog;
        private Action _chosenAction;
        private Action _postDismissCallback;

        public MessageViewController(string title, string body, string prefab, string primaryButtonText = null, string secondaryButtonText = null,
                                     Action primaryAction = null, Action secondaryAction = null, bool showCloseButton = false)
        {
            Title = title;
            Body = body;
            Prefab = prefab;
            PrimaryButtonText = primaryButtonText;
            SecondaryButtonText = secondaryButtonText;
            PrimaryAction = primaryAction;
            SecondaryAction = secondaryAction;
            ShowCloseButton = showCloseButton;
        }

        public string Title { get; private set; }
        public string Body { get; private set; }
        public string Prefab { get; private set; }
        /// <summary>Null keeps the button's own label.</summary>
        public string PrimaryButtonText { get; private set; }
        public string SecondaryButtonText { get; private set; }
        public Action PrimaryAction { get; private set; }
        public Action SecondaryAction { get; private set; }
        public bool ShowCloseButton { get; private set; }

        /// <summary>
        /// Example: a null text with an action set still gives true.
        /// </summary>
        public bool HasSecondaryButton
        {
            get { return SecondaryButtonText != null || SecondaryAction != null; }
        }

        public void SetPostDismissCallback(Action callback)
        {
            _postDismissCallback = callback;
        }

        public static void Present(MessageViewController controller, ViewPresentation type = ViewPresentation.Immediate)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(Prefab, dialog =>
            {
                _dialog = dialog;
                // This is cleared on each show, so an action left over from an earlier showing
                // cannot run.
                _chosenAction = null;
                dialog.GetComponent<MessageView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnPrimaryPressed()
        {
            Close(PrimaryAction);
        }

        public void OnSecondaryPressed()
        {
            Close(SecondaryAction);
        }

        public void OnClosePressed()
        {
            Close(null);
        }

        private void Close(Action action)
        {
            // Presses before the dialog exists, or after it has been dismissed, are ignored.
            if (_dialog != null)
            {
                _chosenAction = action;
                _dialog.Hide();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            _dialog = null;
            // The action is taken and cleared before it runs, so it runs at most once per
            // dismissal.
            Action chosen = _chosenAction;
            _chosenAction = null;
            if (chosen != null)
            {
                chosen();
            }
            // This runs after the chosen action, and also when no action was chosen, as with the
            // close button.
            if (_postDismissCallback != null)
            {
                _postDismissCallback();
            }
        }
    }
}
