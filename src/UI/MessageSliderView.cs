/*
 * Configure fills the text and image from the controller and starts a countdown of
 * _displaySeconds. Update lowers the countdown by the frame time and, once it reaches zero, asks
 * the controller to dismiss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>The view of a message slider: its text and image, and the seconds before it hides.</summary>
    public class MessageSliderView : MonoBehaviour, IConfigurable<MessageSliderViewController>
    {
        [SerializeField]
        private FontController _messageLabel;
        [SerializeField]
        private Image _image;
        /// <summary>
        /// This is serialized, so each prefab can set its own value.
        /// </summary>
        [SerializeField]
        private float _displaySeconds = 3f;

        private MessageSliderViewController _controller;
        private float _timeLeft;

        public void Configure(MessageSliderViewController controller)
        {
            _controller = controller;
            _messageLabel.text = controller.Text;
            _image.AsyncLoadSprite(controller.Image);
            _timeLeft = _displaySeconds;
        }

        private void Update()
        {
            if (_controller == null)
            {
                return;
            }
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0f)
            {
                // The controller is cleared first so that Dismiss is asked for only once; a view
                // that was never configured never counts down.
                MessageSliderViewController controller = _controller;
                _controller = null;
                controller.Dismiss();
            }
        }
    }
}
