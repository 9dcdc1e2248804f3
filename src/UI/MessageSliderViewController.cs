/*
 * Present queues ShowView with the presentation manager. When the queue runs it, ShowView makes
 * the popup, hands this controller to its MessageSliderView, subscribes to its events and shows
 * it. Dismiss hides the popup, and the dismiss event that follows takes ShowView off the queue and
 * lets go of the popup.
 */
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A short notice that slides in with a text and an image ("MessageSlider") and hides itself
    /// after a few seconds.
    /// </summary>
    public class MessageSliderViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kPrefab = "MessageSlider";

        private Popup _popup;

        public MessageSliderViewController(string text, string image)
        {
            Text = text;
            Image = image;
        }

        public string Text { get; private set; }

        public string Image { get; private set; }

        public static void Present(MessageSliderViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Popup>(kPrefab, popup =>
            {
                _popup = popup;
                popup.GetComponent<MessageSliderView>().Configure(this);
                popup.SubscribeToViewEvents(this);
                popup.Show();
            });
        }

        public void Dismiss()
        {
            // Before the popup exists, or after it has gone, this does nothing.
            if (_popup != null)
            {
                _popup.Hide();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            // A new ShowView delegate matches the queued one, because delegates with the same
            // method and target are equal.
            ViewPresentationManager.Instance.Remove(ShowView);
            _popup.UnsubscribeToViewEvents(this);
            _popup = null;
        }
    }
}
